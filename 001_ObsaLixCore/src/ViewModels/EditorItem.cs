/*
 * Wraps a placeable wall item as an editor view model. It exposes the item's position, size,
 * bezels, rotation, flip and edge-blend state for binding, and writes edits back into the item.
 * Start subscribes to messenger notifications, fills in missing wall pixel sizes, and captures the
 * aspect ratio and the initial position; setting Item to null later drops those subscriptions.
 * Incoming PropertyChangedMessages from the item, or from a window's input, are turned into change
 * notifications for the bound properties. Geometric edits go through SetSize, which writes the
 * item, recomputes its size values and publishes a size-change-completed message, while selection,
 * lock, visibility and rotation changes go out as messages.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels
{
    /// <summary>
    /// Nearly every member reads or writes Item directly, so Item must be set before Start and
    /// before any property is bound; with a null Item most getters throw.
    /// </summary>
    public class EditorItem : BaseViewModel
    {
        #region Messaging Tokens
        /// <summary>
        /// The tokens are held in fields so the subscriptions made in Start stay alive, since
        /// MvvmCross subscriptions are weakly referenced by default and end once their token is
        /// collected; the Item setter also passes them to Unsubscribe.
        /// </summary>
        private MvxSubscriptionToken _wallPixelSizeChangedMessageToken;
        private MvxSubscriptionToken _editorPixelModeChangedMessageToken;
        private MvxSubscriptionToken _propertyChangedMessageToken;
        private MvxSubscriptionToken _operationChanged;
        private MvxSubscriptionToken _movementIncrementChangedMessageToken;
        #endregion

        private IPlaceableItem _item = null;

        /// <summary>
        /// Assigning null releases the five subscriptions made in Start, gated on the first token
        /// because Start sets all five together; assigning a non-null item subscribes to nothing,
        /// as subscribing happens only in Start.
        /// </summary>
        public IPlaceableItem Item
        {
            get { return _item; }
            set
            {
                if (value == null)
                {
                    if (_wallPixelSizeChangedMessageToken != null)
                    {
                        this.Messenger?.Unsubscribe<WallPixelSizeChangedMessage>(_wallPixelSizeChangedMessageToken);
                        this.Messenger?.Unsubscribe<EditorPixelModeChangedMessage>(_editorPixelModeChangedMessageToken);
                        this.Messenger?.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
                        this.Messenger?.Unsubscribe<ConfigurationOperationChangedMesssage>(_operationChanged);
                        this.Messenger?.Unsubscribe<MovementIncrementChangedMessage>(_movementIncrementChangedMessageToken);
                    }
                }
                _item = value;
            }
        }

        public WindowLabelViewModel WindowLabel { get; set; }

        /// <summary>
        /// Order matters: Visible is set first (which itself publishes a visibility message), the
        /// subscriptions come next, and the item's pixel mode and sizes are computed before
        /// RecordInitialPosition and the aspect ratio read them.
        /// </summary>
        public override void Start()
        {
            this.Visible = true;

            _wallPixelSizeChangedMessageToken = Messenger.Subscribe<WallPixelSizeChangedMessage>(OnWallPixelSizeChanged);
            _editorPixelModeChangedMessageToken = Messenger.Subscribe<EditorPixelModeChangedMessage>(OnEditorPixelModeChanged);
            _propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
            _operationChanged = Messenger.Subscribe<ConfigurationOperationChangedMesssage>(OnConfiguartionOperationChanged);
            _movementIncrementChangedMessageToken = Messenger.Subscribe<MovementIncrementChangedMessage>(OnMovementIncrementChanged);

            // Only windows get a label view model; for other items WindowLabel stays null.
            if (Item != null && Item is Window)
            {
                this.WindowLabel = ObjectCreator.CreateAndStart<WindowLabelViewModel>(new ViewModelParameter<Window>(this.Item as Window));
            }

            // Make sure size units are computed
            if (Item != null)
            {
                _item.UpdatePixelMode();

                // Make sure logical sizes are computed
                if (Item.WallXPixelSize == 0.0)
                {
                    // A zero wall pixel size is treated as unset and filled from the item's own
                    // XPixelSize or YPixelSize.
                    Item.WallXPixelSize = this.XPixelSize;
                }
                if (Item.WallYPixelSize == 0.0)
                {
                    Item.WallYPixelSize = this.YPixelSize;
                }

                RecordInitialPosition();

                // Captures the starting ratio for MaintainAspectRatio, for example 1080 / 1920 =
                // 0.5625; with a zero Width the double division yields Infinity or NaN rather than
                // throwing.
                AspectRatio = (double)Height / (double)Width;
            }

            base.Start();
        }

        private void OnWallPixelSizeChanged(WallPixelSizeChangedMessage obj)
        {
        }

        /// <summary>
        /// Re-derives sizes for the new pixel mode and re-records the start position, then notifies
        /// every geometric property, because all of them are read back from the item in the new
        /// units.
        /// </summary>
        private void OnEditorPixelModeChanged(EditorPixelModeChangedMessage obj)
        {
            // Make sure size units are computed
            Item.UpdatePixelMode();

            RecordInitialPosition();

            RaisePropertyChanged(nameof(Left));
            RaisePropertyChanged(nameof(Top));
            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Height));
            RaisePropertyChanged(nameof(WidthWithBezels));
            RaisePropertyChanged(nameof(HeightWithBezels));
            RaisePropertyChanged(nameof(ShowWidthAndHeightSizeWithoutBezel));
            RaisePropertyChanged(nameof(BezelLeft));
            RaisePropertyChanged(nameof(BezelTop));
            RaisePropertyChanged(nameof(BezelRight));
            RaisePropertyChanged(nameof(BezelBottom));
        }

        /// <summary>
        /// Accepts a message only when its sender is this item, or, for a window item, when the
        /// sender is that window's own input connector; input connectors of other windows are
        /// ignored. PropertyName is upper-cased with the invariant culture, so matching ignores
        /// case, and a null PropertyName throws.
        /// </summary>
        private void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            if (Item is Window && obj.Sender is VideoInputConnector)
            {
                if (obj.Sender != ((Window)Item).Input)
                {
                    return;
                }
            }
            else if (obj.Sender != Item)
            {
                return;
            }

            switch (obj.PropertyName.ToUpperInvariant())
            {
                case "ROTATEOUTDEG":
                    RaisePropertyChanged(nameof(Rotation));
                    break;

                case "ROTATEDEG":
                    RaisePropertyChanged(nameof(Rotation));
                    break;

                case "LAYOUTXCENTRE":
                    RaisePropertyChanged(nameof(Left));
                    break;

                case "LAYOUTYCENTRE":
                    RaisePropertyChanged(nameof(Top));
                    break;

                case "CANXCENTRE":
                    RaisePropertyChanged(nameof(Left));
                    break;

                case "CANYCENTRE":
                    RaisePropertyChanged(nameof(Top));
                    break;

                case "WIDTHINLAYOUT":
                    RaisePropertyChanged(nameof(Width));
                    break;

                case "HEIGHTINLAYOUT":
                    RaisePropertyChanged(nameof(Height));
                    break;

                case "CANWIDTH":
                    RaisePropertyChanged(nameof(Width));
                    break;

                case "CANHEIGHT":
                    RaisePropertyChanged(nameof(Height));
                    break;

                case "PHYSICALCENTERX":
                    RaisePropertyChanged(nameof(Left));
                    break;

                case "PHYSICALCENTERY":
                    RaisePropertyChanged(nameof(Top));
                    break;

                case "PHYSICALWIDTH":
                    RaisePropertyChanged(nameof(Width));
                    break;

                case "PHYSICALHEIGHT":
                    RaisePropertyChanged(nameof(Height));
                    break;

                // A change of physical pixel width recomputes the item's size values and publishes
                // the size-change message as SetSize does, then refreshes Left together with the
                // bezel-inclusive width.
                case "PHYSICALPIXELWIDTH":
                    Item.UpdateSizeValues(true);
                    OnSizeChangeCompleted();
                    RaisePropertyChanged(nameof(Left));
                    RaisePropertyChanged(nameof(WidthWithBezels));
                    break;

                case "PHYSICALPIXELHEIGHT":
                    Item.UpdateSizeValues(true);
                    OnSizeChangeCompleted();
                    RaisePropertyChanged(nameof(Top));
                    RaisePropertyChanged(nameof(HeightWithBezels));
                    break;

                // The left and top bezel cases also refresh Left or Top; the right and bottom
                // cases refresh only their own bezel value.
                case "PHYSICALBEZELLEFT":
                    RaisePropertyChanged(nameof(BezelLeft));
                    RaisePropertyChanged(nameof(Left));
                    break;

                case "PHYSICALBEZELTOP":
                    RaisePropertyChanged(nameof(BezelTop));
                    RaisePropertyChanged(nameof(Top));
                    break;

                case "PHYSICALBEZELRIGHT":
                    RaisePropertyChanged(nameof(BezelRight));
                    break;

                case "PHYSICALBEZELBOTTOM":
                    RaisePropertyChanged(nameof(BezelBottom));
                    break;

                case "VFLIP":
                    RaisePropertyChanged(nameof(IsVerticallyFlipped));
                    break;

                case "HFLIP":
                    RaisePropertyChanged(nameof(IsHorizontallyFlipped));
                    break;

                case "DISPLAYTYPE":
                    RaisePropertyChanged(nameof(ShowEdgeBlendControl));
                    break;

                case "RESOLUTION":
                    RaisePropertyChanged(nameof(Resolution));
                    break;

                // A new equipment choice refreshes every dependent property, then snaps the item
                // to a grid of one hundredth of its pixel size (XPixelSize 1920 gives 19.2,
                // rounded to 19 inside SnapToGrid). The start position is recorded after the snap.
                case "EQUIPMENT":
                    RaisePropertyChanged(nameof(Equipment));
                    RaisePropertyChanged(nameof(Left));
                    RaisePropertyChanged(nameof(Top));
                    RaisePropertyChanged(nameof(WidthWithBezels));
                    RaisePropertyChanged(nameof(BezelLeft));
                    RaisePropertyChanged(nameof(BezelTop));
                    RaisePropertyChanged(nameof(BezelRight));
                    RaisePropertyChanged(nameof(BezelBottom));
                    SnapToGrid(new PortableRect(0.0, 0.0, XPixelSize / 100, YPixelSize / 100));
                    RecordInitialPosition();
                    break;

                case "PREVIEWVIDEOTYPE":
                    RaisePropertyChanged(nameof(PreviewVideoType));
                    break;

                // Cut-to-black has no bound property here; it is forwarded as a message naming
                // this editor item.
                case "CUTTOBLACK":
                    Messenger?.Publish<EditorItemCutToBlackChangedMessage>(new EditorItemCutToBlackChangedMessage(this));
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A configuration operation change may have altered the item, so all bound geometry and
        /// the rotation are re-read.
        /// </summary>
        private void OnConfiguartionOperationChanged(ConfigurationOperationChangedMesssage obj)
        {
            RaisePropertyChanged(nameof(Left));
            RaisePropertyChanged(nameof(Top));
            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Height));
            RaisePropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// Held in display units; it stays 1 until a MovementIncrementChangedMessage arrives.
        /// </summary>
        private double _movementIncrement = 1;

        private void OnMovementIncrementChanged(MovementIncrementChangedMessage obj)
        {
            MovementIncrement = obj.NewValue;
        }

        /// <summary>
        /// The getter converts the stored display-unit value to wall pixels with the current
        /// culture on every read, while the setter stores the raw value unconverted, so reading
        /// back a value just set generally returns a different number.
        /// </summary>
        public double MovementIncrement
        {
            get { return Application.DisplayUnitsToWallPixels(_movementIncrement, CultureInfo.CurrentCulture); }
            set { _movementIncrement = value; }
        }

        /// <summary>
        /// Resizes horizontally with the given left edge. When the aspect ratio is kept, height is
        /// width times AspectRatio rounded half away from zero, e.g. 1920 × 0.5625 = 1080. For
        /// windows in canvas mode the clamp runs first, so 20000 becomes 16000 and the height 9000.
        /// </summary>
        public void SetWidthSize(int width, int left)
        {
            int editorwidth = width;

            if (this.Item is Window)
            {
                if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    // Max window size in canvas points is 16000, need to prevent
                    if (editorwidth > 16000)
                    {
                        editorwidth = 16000;
                    }
                }
            }

            if (MaintainAspectRatio)
            {
                // Calculate Height
                var editorHeight = (int)Math.Round(editorwidth * AspectRatio, MidpointRounding.AwayFromZero);

                SetSize(left, Top, editorwidth, editorHeight);
            }
            else
            {
                SetSize(left, Top, editorwidth, Height);
            }
        }

        /// <summary>
        /// Keeps the current left edge.
        /// </summary>
        public void SetWidthSize(int width)
        {
            SetWidthSize(width, Left);
        }

        /// <summary>
        /// Vertical counterpart of SetWidthSize. With the ratio kept, width is height divided by
        /// AspectRatio rounded half to even, so 1080 / 0.5625 gives 1920, and an exact .5 result
        /// goes to the even neighbour rather than away from zero.
        /// </summary>
        public void SetHeightSize(int height, int top)
        {
            int editorheight = height;

            if (this.Item is Window)
            {
                if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    // Max window size in canvas points is 16000, need to prevent
                    if (editorheight > 16000)
                    {
                        editorheight = 16000;
                    }
                }
            }

            if (MaintainAspectRatio)
            {
                // Calculate width
                var editorWidth = (int)Math.Round(editorheight / AspectRatio, MidpointRounding.ToEven);

                SetSize(Left, top, editorWidth, editorheight);
            }
            else
            {
                SetSize(Left, top, Width, editorheight);
            }
        }

        /// <summary>
        /// Keeps the current top edge.
        /// </summary>
        public void SetHeightSize(int height)
        {
            SetHeightSize(height, Top);
        }

        /// <summary>
        /// With includeBezels false the argument is taken as the content edge and moved outward by
        /// the left bezel, e.g. 100 with a bezel of 5 stores 95, matching LeftNoBezel = Left +
        /// BezelLeft. The new position also becomes the recorded initial position.
        /// </summary>
        public void SetLeft(int left, bool includeBezels = true)
        {
            int editorLeft = left;

            if (!includeBezels)
            {
                editorLeft = left - Item.BezelLeft;
            }
            SetSize(editorLeft, Top, Width, Height);
            RecordInitialPosition();
        }

        /// <summary>
        /// Same as SetLeft on the vertical axis, using the top bezel.
        /// </summary>
        public void SetTop(int top, bool includeBezels = true)
        {
            int editorTop = top;

            if (!includeBezels)
            {
                editorTop = top - Item.BezelTop;
            }
            SetSize(Left, editorTop, Width, Height);
            RecordInitialPosition();
        }

        /// <summary>
        /// Moves both axes in one SetSize call, so only one size-change message is published.
        /// </summary>
        public void SetTopLeft(int left, int top, bool includeBezels = true)
        {
            int editorLeft = left;
            int editorTop = top;

            if (!includeBezels)
            {
                editorTop = top - Item.BezelTop;
                editorLeft = left - Item.BezelLeft;
            }
            SetSize(editorLeft, editorTop, Width, Height);
            RecordInitialPosition();
        }

        /// <summary>
        /// Single write path for geometry: the four values go to the item through the private
        /// setters, each raising its notifications, then UpdateSizeValues(true) recomputes derived
        /// sizes and the size-change message is published. For a video output in canvas mode, a
        /// width or height larger than its physical pixel size aborts the whole call with nothing
        /// written, no notification and no message.
        /// </summary>
        public void SetSize(int left, int top, int width, int height)
        {
            // Video outputs on canvas mode need to ensure they are not changed to larger than the video source.
            if (Item is VideoOutputConnector && Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas &&
                (width > Item.PhysicalPixelWidth || height > Item.PhysicalPixelHeight))
            {
                // This will cause the input to resert back to what it was.
                return;
            }

            this.Width = width;
            this.Height = height;
            this.Left = left;
            this.Top = top;

            Item.UpdateSizeValues(true);
            OnSizeChangeCompleted();

        }

        /// <summary>
        /// Acts once per drop, because InitialDropPoint is cleared at the end and later calls do
        /// nothing. The drop point is made relative to the canvas centre and offset by half the
        /// item's size: X 500, item width 200 wall pixels and canvas width 1000 give 500 − 100 −
        /// 500 = −100 (integer division). That is converted with WallPixelsToMicrons before
        /// SetTopLeft, then snapped and recorded.
        /// </summary>
        public void SetInitialPosition(double wallXPixelSize, double wallYPixelSize)
        {
            if (Item.InitialDropPoint != null)
            {
                var editorLeft = (int)Item.InitialDropPoint.X - WallPixelHelper.MicronsToWallPixels(Item.EditorWidth) / 2 - ConfigurationService.EditorCanvasWidth / 2;
                var editorTop = (int)Item.InitialDropPoint.Y - WallPixelHelper.MicronsToWallPixels(Item.EditorHeight) / 2 - ConfigurationService.EditorCanvasHeight / 2;

                SetTopLeft(WallPixelHelper.WallPixelsToMicrons(editorLeft), WallPixelHelper.WallPixelsToMicrons(editorTop));
                SnapToGrid(new PortableRect(0.0, 0.0, wallXPixelSize / 100, wallYPixelSize / 100));
                RecordInitialPosition();

                Item.InitialDropPoint = null;
            }
        }

        #region Size and Position

        /// <summary>
        /// Position and size live on the item; these properties add change notification and can be
        /// written only inside this class, through SetSize and the arrow handlers.
        /// </summary>
        public int Left
        {
            get { return Item.EditorLeft; }
            private set
            {
                Item.EditorLeft = value;
                RaisePropertyChanged(nameof(Left));
            }
        }

        /// <summary>
        /// Left is the outer edge including the bezel; adding BezelLeft gives the content edge.
        /// </summary>
        public int LeftNoBezel
        {
            get { return Left + Item.BezelLeft; }
        }

        public int Top
        {
            get { return Item.EditorTop; }
            private set
            {
                Item.EditorTop = value;
                RaisePropertyChanged(nameof(Top));
            }
        }

        public int TopNoBezel
        {
            get { return Top + Item.BezelTop; }
        }

        public int Width
        {
            get { return Item.EditorWidth; }
            private set
            {
                Item.EditorWidth = value;
                RaisePropertyChanged(nameof(Width));
                RaisePropertyChanged(nameof(WidthWithBezels));
            }
        }

        /// <summary>
        /// The bezel-inclusive sizes are computed by the item; Width's setter raises
        /// WidthWithBezels because it depends on width.
        /// </summary>
        public int WidthWithBezels
        {
            get { return Item.EditorWidthWithBezels; }
        }

        public int Height
        {
            get { return Item.EditorHeight; }
            private set
            {
                Item.EditorHeight = value;
                RaisePropertyChanged(nameof(Height));
                RaisePropertyChanged(nameof(HeightWithBezels));
            }
        }

        public int HeightWithBezels
        {
            get { return Item.EditorHeightWithBezels; }
        }

        /// <summary>
        /// True when any physical bezel is non-zero; it is judged on the physical values, not the
        /// editor ones.
        /// </summary>
        public bool HasBezels
        {
            get { return Item.PhysicalBezelTop + Item.PhysicalBezelBottom + Item.PhysicalBezelLeft + Item.PhysicalBezelRight > 0; }
        }

        public int BezelLeft
        {
            get { return Item.BezelLeft; }
        }

        public int BezelTop
        {
            get { return Item.BezelTop; }
        }

        public int BezelRight
        {
            get { return Item.BezelRight; }
        }

        public int BezelBottom
        {
            get { return Item.BezelBottom; }
        }

        public int ZOrder
        {
            get { return Item.Zorder; }
            set { this.Item.Zorder = value; }
        }

        /// <summary>
        /// Hidden for items without bezels and when the editor shows canvas points.
        /// </summary>
        public bool ShowWidthAndHeightSizeWithoutBezel
        {
            get
            {
                return (this.HasBezels && Application.ApplicationSettings.EditorDisplayUnits != DisplayUnits.CanvasPoints);
            }
        }

        public int SnapDistance
        {
            get { return Item.SnapDistance; }
        }

        #endregion

        #region Identification and Alias

        /// <summary>
        /// The view model's own hash code, not a value taken from the item.
        /// </summary>
        public int Id
        {
            get { return this.GetHashCode(); }
        }

        /// <summary>
        /// Requires Item to derive from DaltalinBase; for any other type the as-cast gives null and
        /// the access throws.
        /// </summary>
        public string Alias
        {
            get { return (Item as DaltalinBase).Alias; }
        }

        #endregion

        #region Rotation

        /// <summary>
        /// Reads the window's RotateDeg or the output's RotateOutDeg, and any other item type makes
        /// the getter throw on the null cast. The setter ignores other types but still raises the
        /// notification and publishes the rotation message.
        /// </summary>
        public int Rotation
        {
            get
            {
                if (Item is Window)
                {
                    return ((Window)Item).RotateDeg;
                }
                else
                {
                    return (Item as VideoOutputConnector).RotateOutDeg;
                } 
            }
            set
            {
                if (Item is Window)
                {
                    ((Window)Item).RotateDeg = value;
                }
                else if (Item is VideoOutputConnector)
                {
                    ((VideoOutputConnector)Item).RotateOutDeg = value;
                }

                RaisePropertyChanged(nameof(Rotation));

                OnRotationChanged();
            }
        }

        private void OnRotationChanged()
        {
            this.Messenger?.Publish<EditorItemRotationChangedMessage>(new EditorItemRotationChangedMessage(this));
        }

        #endregion

        #region Selection

        /// <summary>
        /// Selection state is kept on this view model only and is not written to the item.
        /// </summary>
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        #endregion

        #region Initial positions on Canvas

        /// <summary>
        /// Set by RecordInitialPosition from the converted Left and Top; writable only inside this
        /// class.
        /// </summary>
        public double InitialPositionX
        {
            get; private set;
        }

        public double InitialPositionY
        {
            get; private set;
        }

        #endregion

        #region Locked and Visible

        private bool _locked;
        /// <summary>
        /// Locking also removes this item from any selection through a Remove message, while
        /// unlocking publishes only the lock message. IsSelectable and ShowEdgeBlendControl are
        /// re-raised because both depend on Locked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;

                // Remove this window from selection in the case that it is locked
                if (_locked)
                {
                    this.Messenger?.Publish<EditorItemSelectionChangedMessage>(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Remove, new List<EditorItem> { this }, null));
                }

                this.Messenger?.Publish<EditorItemLockedChangedMessage>(new EditorItemLockedChangedMessage(this));
                RaisePropertyChanged(nameof(Locked));
                RaisePropertyChanged(nameof(IsSelectable));
                RaisePropertyChanged(nameof(ShowEdgeBlendControl));
            }
        }

        bool _visible;
        /// <summary>
        /// Hiding removes the item from selection in the same way as locking. Start sets this to
        /// true, so a visibility message is published on every start.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;

                // If turned off, remove from selection if selected
                if (!_visible)
                {
                    this.Messenger?.Publish<EditorItemSelectionChangedMessage>(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Remove, new List<EditorItem> { this }, null));
                }

                this.Messenger?.Publish<EditorItemVisibleChangedMessage>(new EditorItemVisibleChangedMessage(this));
                RaisePropertyChanged(nameof(Visible));
            }
        }

        /// <summary>
        /// CanSelect (visible and unlocked) feeds ShowEdgeBlendControl, while IsSelectable
        /// (unlocked and enabled) ignores visibility; the two are not interchangeable.
        /// </summary>
        public bool CanSelect
        {
            get { return Visible && !Locked; }
        }

        #endregion

        #region Movement

        private bool _isEnabled = true;

        /// <summary>
        /// Re-raises IsSelectable because that property reads IsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
                RaisePropertyChanged(nameof(IsSelectable));
            }
        }

        public bool IsSelectable
        {
            get { return (!Locked && IsEnabled); }
        }

        #endregion

        /// <summary>
        /// Playback state is held only on the view model.
        /// </summary>
        bool _playVideo;
        public bool PlayVideo
        {
            get
            {
                return _playVideo;
            }
            set
            {
                _playVideo = value;
                RaisePropertyChanged(nameof(PlayVideo));
            }
        }

        /// <summary>
        /// Only windows with an input carry a preview type; anything else, or a stored integer
        /// outside 0–4, reads as Sports. The setter writes the enum as an int only when a window
        /// input exists, but raises the notification in every case.
        /// </summary>
        public PreviewVideoType PreviewVideoType
        {
            get
            {
                if (Item is Window && ((Window)Item).Input != null)
                {
                    var vidType = (PreviewVideoType)((Window)Item).Input.PreviewVideoType;
                    if ((int)vidType < 0 || (int)vidType > 4)
                    {
                        return PreviewVideoType.Sports;
                    }
                    return (PreviewVideoType)((Window)Item).Input.PreviewVideoType;
                }

                return PreviewVideoType.Sports;
            }

            set
            {
                if (Item is Window && ((Window)Item).Input != null)
                {
                    ((Window)Item).Input.PreviewVideoType = (int)value;
                }

                RaisePropertyChanged(nameof(PreviewVideoType));
            }
        }

        bool _isEdgeBlendModeEnabled;
        /// <summary>
        /// Disabling edge-blend mode resets the output's blend mode and turns both grids off;
        /// enabling it changes nothing on the item.
        /// </summary>
        public bool IsEdgeBlendModeEnabled
        {
            get
            {
                return _isEdgeBlendModeEnabled;
            }
            set
            {
                _isEdgeBlendModeEnabled = value;

                if (!value)
                {
                    SetEdgeBlendModeToNormal();
                }

                RaisePropertyChanged(nameof(ShowEdgeBlendControl));
            }
        }

        /// <summary>
        /// The mode is written only when it differs, while both grids are switched off
        /// unconditionally; items that are not video outputs are left alone.
        /// </summary>
        private void SetEdgeBlendModeToNormal()
        {
            if (Item is VideoOutputConnector)
            {
                var videooutput = Item as VideoOutputConnector;
                if (videooutput.EdgeBlend_Mode != EdgeBlend_Mode.Normal)
                {
                    videooutput.EdgeBlend_Mode = EdgeBlend_Mode.Normal;
                }
                videooutput.OuterGrid = OuterGrid.Off;
                videooutput.InnerGrid = InnerGrid.Off;
            }
        }

        /// <summary>
        /// Shown only when edge-blend mode is on, the item is a projector output, and it is both
        /// visible and unlocked.
        /// </summary>
        public bool ShowEdgeBlendControl
        {
            get
            {
                return IsEdgeBlendModeEnabled && Item is VideoOutputConnector && ((VideoOutputConnector)Item).DisplayType == DisplayType.Projector && CanSelect;
            }
        }

        /// <summary>
        /// Turns on all inner grid lines and the outer grid; it has no effect on items that are not
        /// video outputs.
        /// </summary>
        public void ShowEdgeBlendGridLines()
        {
            if(Item is VideoOutputConnector)
            {
                var videooutput = Item as VideoOutputConnector;
                videooutput.InnerGrid = InnerGrid.All;
                videooutput.OuterGrid = OuterGrid.On;
            }
        }

        /// <summary>
        /// Bound as a command whose availability comes from CanManagePlaylists. It requires a
        /// Window item, whose input is passed as a Media4KInputConnector (null for other input
        /// types). After the dialog closes, the monitor service is stopped when an
        /// Encoder100Service is present.
        /// </summary>
        [MvxCommand("ManagePlaylists","CanManagePlaylists")]
        public async Task ManagePlaylists()
        {
            await InteractionService.ShowDialogAsync<ManagePlaylistDialogButtons>(Providers.ObjectCreator.CreateAndStart<ManagePlaylistsDialogViewModel>(new DialogParameter<Media4KInputConnector>(((Window)Item).Input as Media4KInputConnector)));
            var stopMonitorTask = this.Encoder100Service?.StopMonitorService();
            if (stopMonitorTask != null)
            {
                await stopMonitorTask;
            }
        }

        public bool CanManagePlaylists => DeviceManagerService.DeviceContext.CanManagePlaylists;

        /// <summary>
        /// Requires a Window item, since any other type leaves window null and the Canvas access
        /// throws. The request is carried out by whoever handles the message; the method has no
        /// await and finishes synchronously.
        /// </summary>
        [MvxCommand("SelectWindowToFollow", null)]
        public async Task SelectWindowToFollow()
        {
            var window = Item as ObsaLix.Core.Model.Window;
            Messenger?.Publish<RequestSelectWindowToFollowMessage>(new RequestSelectWindowToFollowMessage(this, window.Canvas, window));
        }

        /// <summary>
        /// Stored on the item as height divided by width, as set in Start and MaintainAspectRatio.
        /// </summary>
        public double AspectRatio
        {
            get { return Item.AspectRatio; }
            set { Item.AspectRatio = value; }
        }

        private bool _maintainAspectRatio = true;

        /// <summary>
        /// This does two things:
        /// 1. gets/sets whether to maintain aspect ratio when resizing
        /// 2. updates the aspect ratio if we're now in maintain mode and we weren't before
        /// </summary>
        public bool MaintainAspectRatio
        {
            get
            {
                return _maintainAspectRatio;
            }
            set
            {
                _maintainAspectRatio = value;

                if (_maintainAspectRatio)
                {
                    AspectRatio = (double)Height / (double)Width;
                }
            }
        }

        public int MaxPositiveRotations
        {
            get { return 7200; }
        }

        public int MaxNegativeRotations
        {
            get { return -7200; }
        }

        /// <summary>
        /// Only video outputs have a resolution; for other items this is null.
        /// </summary>
        public Resolution Resolution
        {
            get
            {
                if (Item is VideoOutputConnector)
                {
                    return ((VideoOutputConnector)Item).Resolution;
                }
                return null;
            }
        }

        private int NormalizeAngle(int angle)
        {
            return angle % 360 + (angle < 0 ? 360 : 0);
        }

        /// <summary>
        /// Pixel sizes come from the item. Start uses them to fill unset wall pixel sizes, and the
        /// equipment case divides them by 100 for the snap grid.
        /// </summary>
        public double XPixelSize
        {
            get { return this.Item.XPixelSize; }
        }

        public double YPixelSize
        {
            get { return this.Item.YPixelSize; }
        }

        /// <summary>
        /// The shared list from the current configuration's resources, the same for every editor
        /// item.
        /// </summary>
        public ObservableNotifiableCollection<Resolution> Resolutions
        {
            get { return ConfigurationService.Configuration.Resources.Resolutions; }
        }

        /// <summary>
        /// Flip state exists only on windows; for other items this always reads as not flipped.
        /// </summary>
        public bool IsVerticallyFlipped
        {
            get
            {
                if (Item is Window)
                {
                    if (((Window)Item).VFlip == VFlip.On)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        public bool IsHorizontallyFlipped
        {
            get
            {
                if (Item is Window)
                {
                    if (((Window)Item).HFlip == HFlip.On)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        public string Equipment
        {
            get
            {
                if (Item is VideoOutputConnector)
                {
                    return (((VideoOutputConnector)Item).Equipment);
                }
                return null;
            }
        }

        #region Arrow control handlers

        /// <summary>
        /// Each arrow handler wraps the move in MoveStarted and MoveCompleted edge-blend messages.
        /// The private setter moves the item and notifies at once, then SetLeft writes the same
        /// value through SetSize, which recomputes size values, publishes a size-change message and
        /// records the position. MovementIncrement is truncated to int, so an increment below one
        /// wall pixel moves nothing, and with no await the handler runs synchronously.
        /// </summary>
        [MvxCommand("EdgeBlendLeft", null)]
        public async Task EdgeBlendLeft()
        {
            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveStarted));

            var oldPosition = this.Left;
            var newPosition = this.Left = oldPosition - (int)MovementIncrement;
            this.SetLeft(newPosition);

            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveCompleted));
        }

        /// <summary>
        /// Same sequence as EdgeBlendLeft, moving Top up by the increment.
        /// </summary>
        [MvxCommand("EdgeBlendUp", null)]
        public async Task EdgeBlendUp()
        {
            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveStarted));

            var oldPosition = this.Top;
            var newPosition = this.Top = oldPosition - (int)MovementIncrement;
            this.SetTop(newPosition);

            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveCompleted));
        }

        /// <summary>
        /// Same sequence as EdgeBlendLeft, moving Left right by the increment.
        /// </summary>
        [MvxCommand("EdgeBlendRight", null)]
        public async Task EdgeBlendRight()
        {
            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveStarted));

            var oldPosition = this.Left;
            var newPosition = this.Left = oldPosition + (int)MovementIncrement;
            this.SetLeft(newPosition);

            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveCompleted));
        }

        /// <summary>
        /// Same sequence as EdgeBlendLeft, moving Top down by the increment.
        /// </summary>
        [MvxCommand("EdgeBlendDown", null)]
        public async Task EdgeBlendDown()
        {
            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveStarted));

            var oldPosition = this.Top;
            var newPosition = this.Top = oldPosition + (int)MovementIncrement;
            this.SetTop(newPosition);

            this.Messenger?.Publish<EditorItemEdgeBlendChangedMessage>(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.MoveCompleted));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called after every size write, both from SetSize and from the physical pixel size cases
        /// of the property-change handler.
        /// </summary>
        public void OnSizeChangeCompleted()
        {
            this.Messenger?.Publish<EditorItemSizeChangeCompletedMessage>(new EditorItemSizeChangeCompletedMessage(this));

        }

        /// <summary>
        /// Snapshots Left and Top through MicronsToWallPixels. Callers run it after each settled
        /// move, so the snapshot follows the last committed position.
        /// </summary>
        public void RecordInitialPosition()
        {
            InitialPositionX = WallPixelHelper.MicronsToWallPixels(Left);
            InitialPositionY = WallPixelHelper.MicronsToWallPixels(Top);
        }

        /// <summary>
        /// Only requests removal, by publishing a list-changed message flagged true; whoever
        /// handles it removes the item.
        /// </summary>
        [MvxCommand("DeleteItem")]
        public void DeleteItem()
        {
            Messenger?.Publish(new EditorItemListChangedMessage(this, true));
        }

        /// <summary>
        /// Arguments are in wall pixels and are compared with this item's edges converted from its
        /// editor values. An axis overlaps when the range straddles the near edge, straddles the
        /// far edge, or lies strictly inside. All comparisons are strict: with item edges 100 and
        /// 200, the ranges 150–250 and 50–250 overlap, but exactly 100–200 does not, since no
        /// clause holds.
        /// </summary>
        public bool Intersects(double left, double top, double right, double bottom)
        {
            var xintersects = ((left < WallPixelHelper.MicronsToWallPixels(this.Left) && right > WallPixelHelper.MicronsToWallPixels(this.Left)) ||
                              (left < WallPixelHelper.MicronsToWallPixels(this.Left + this.Width) && right > WallPixelHelper.MicronsToWallPixels(this.Left + this.Width)) ||
                              (left > WallPixelHelper.MicronsToWallPixels(this.Left) && right < WallPixelHelper.MicronsToWallPixels(this.Left + this.Width)));

            var yintersects = ((top < WallPixelHelper.MicronsToWallPixels(this.Top) && bottom > WallPixelHelper.MicronsToWallPixels(this.Top)) ||
                              (top < WallPixelHelper.MicronsToWallPixels(this.Top + this.Height) && bottom > WallPixelHelper.MicronsToWallPixels(this.Top + this.Height)) ||
                              (top > WallPixelHelper.MicronsToWallPixels(this.Top) && bottom < WallPixelHelper.MicronsToWallPixels(this.Top + this.Height)));

            return (xintersects && yintersects) ? true : false;
        }

        /// <summary>
        /// With ignoreBezels true the rectangle is the content area offset by the left and top
        /// bezels; otherwise it is the outer area widened by all four bezels. In both cases it is
        /// rotated by Rotation and its axis-aligned bounds are returned.
        /// </summary>
        public PortableRect GetBoundingBox(bool ignoreBezels = true)
        {
            TransformableRect bounds;
            if (ignoreBezels)
            {
                bounds = new TransformableRect(LeftNoBezel, TopNoBezel, Width, Height, Rotation);
            }
            else
            {
                bounds = new TransformableRect(Left, Top, Width + BezelLeft + BezelRight, Height + BezelTop + BezelBottom, Rotation);
            }
            return bounds.BoundingBox;
        }

        /// <summary>
        /// Moves the top-left corner to the nearest grid multiple. Convert.ToInt32 rounds half to
        /// even, and a grid that rounds to zero leaves the item where it is.
        /// </summary>
        public void SnapToGrid(PortableRect gridSize)
        {
            // Don't snap to grid when in Canvas Points mode
            if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
            {
                return;
            }

            int gridXValue = Convert.ToInt32(gridSize.Width);
            int gridYValue = Convert.ToInt32(gridSize.Height);

            if (gridXValue == 0 || gridYValue == 0)
            {
                return;
            }

            // Worked example with grid 10: Left 23 has remainder 3, at most half the grid, so it
            // moves by −3 to 20, while Left 27 has remainder 7 and moves by +3 to 30. C# % keeps
            // the dividend's sign, so a negative position gives a non-positive remainder and
            // always takes the first branch, e.g. −23 moves by +3 to −20.
            double closestGridX = Left % gridXValue;
            double closestGridY = Top % gridYValue;

            if (closestGridX <= gridXValue / 2.0)
            {
                closestGridX = closestGridX * (-1);
            }
            else
            {
                closestGridX = gridXValue - closestGridX;
            }

            if (closestGridY <= gridYValue / 2.0)
            {
                closestGridY = closestGridY * (-1);
            }
            else
            {
                closestGridY = gridYValue - closestGridY;
            }

            var movementX = closestGridX + Left;
            var movementY = closestGridY + Top;

            // Moves through SetSize, so the canvas-mode output size check and the size-change
            // message apply; recording the initial position is left to the caller.
            SetSize((int)movementX, (int)movementY, Width, Height);
        }

        #endregion

        /// <summary>
        /// Copies only the reference item's width and height. Position stays, the aspect ratio is
        /// not recomputed, and SetSize's canvas-mode check may reject the change.
        /// </summary>
        public void MatchSize(EditorItem referenceItem)
        {
            SetSize(Left, Top, referenceItem.Width, referenceItem.Height);
        }
    }
}
