/*
 * Models a video output connector whose settings live in a keyed value store reached through
 * GetValue and SetValue, with defaults seeded in the constructor. On top of that store sit three
 * groups of logic. The first is locking, where LockMode and LockSource summarise the underlying
 * genlock and framelock fields and are kept in step with them. The second is layout sizing, where
 * canvas and physical sizes and centres are converted into each other using the wall pixel pitch
 * and the editor pixel mode read from IApplicationService. The third is edge blend and black boost
 * values. The wall pitch arrives as a WallPixelSizeChangedMessage from the VideoWallViewModel
 * showing this connector's layout, and it triggers a size and position recalculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.EdgeBlend;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System.Xml.Serialization;
using ObsaLix.Core.Services;
using System.Linq.Expressions;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Most properties wrap the value stored under a string key that matches the property name, and
    /// the getters cast that value straight to the property type, so whatever is stored under a key
    /// must be of that type. The class is abstract and also implements IPlaceableItem and
    /// IAudioOutputConnector.
    /// </summary>
    public abstract class VideoOutputConnector : OutputConnector, IPlaceableItem, IAudioOutputConnector
    {
        /// <summary>
        /// Holds the token returned by the messenger subscription made in the constructor.
        /// MvvmCross messenger subscriptions are weak by default and last only while their token is
        /// referenced, so this field keeps OnWallPixelSizeChanged subscribed for as long as the
        /// object lives.
        /// </summary>
        private MvxSubscriptionToken _wallPixelSizeChangedMessageToken;
        /// <summary>
        /// Lower bound for SCurve. The SCurve setter raises any smaller value to this, and the
        /// constructor also uses it as the SCurve default.
        /// </summary>
        private const double MinimumSCurve = 0.30;

        //Used for live updating property changes
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            // Base items come first, then this connector's own. The method is an iterator, so the
            // LockMode and LockSource check below runs when the sequence is enumerated, not when
            // the method is called.
            foreach (var item in base.GetUpdatePollingProperties()) { yield return item; }

            yield return new UpdatePropertyItem(this, nameof(FramelockStatus));

            // CanFramelockTo is polled on the source input only in framelock mode with a real
            // source. In genlock or off mode, or with no source, nothing is yielded for it.
            if (LockMode == LockMode.Framelock && LockSource!=InputConnector.NoInputConnector)
                yield return new UpdatePropertyItem(LockSource, nameof(VideoInputConnector.CanFramelockTo));

            yield return new UpdatePropertyItem(this, nameof(Genlock));
        }

        /// <summary>
        /// A virtual get-only text that subclasses may override; XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public virtual string DefaultEquipmentName { get; } = "Default 46 inch 16:9 Display";

        public VideoOutputConnector()
        {
            // Order matters: SetLockValues at the end reads FramelockEnable, GenlockSource and
            // FramelockSource, so their defaults must already be stored when it runs.
            SetValue(CutToBlack.Off, "CutToBlack", Operation.DefaultValue, true);
            SetValue(HDCP_Active.Off, "HDCP_Active", Operation.DefaultValue, true);
            SetValue(HDMI.Not_Found, "HDMI", Operation.DefaultValue, true);
            SetValue(ColourScale.Auto, "ColourScale", Operation.DefaultValue, true);
            SetValue(Resolution.NullResolution, "Resolution", Operation.DefaultValue, true);
            SetValue(Layout.NoLayout, "Layout", Operation.DefaultValue, true);
            SetValue(InputConnector.NoInputConnector, "GenlockSource", Operation.DefaultValue, true);
            SetValue(InputConnector.NoInputConnector, "FramelockSource", Operation.DefaultValue, true);
            SetValue(FramelockEnable.Off, "FramelockEnable", Operation.DefaultValue, true);
            SetValue(LockStatus.Unlocked, "FramelockStatus", Operation.DefaultValue, true);
            SetValue(LockMode.Off, "LockMode", Operation.DefaultValue, true);
            SetValue(InputConnector.NoInputConnector, "LockSource", Operation.DefaultValue, true);
            SetValue(LockStatus.Off, "LockStatus", Operation.DefaultValue, true);
            SetValue(DisplayType.Monitor, "DisplayType", Operation.DefaultValue, true);

            SetValue(AnalogType.RGBHV, "AnalogType", Operation.DefaultValue, true);

            //Edge Blending
            SetValue(EdgeBlend_Mode.Off, "EdgeBlend_Mode", Operation.DefaultValue, true);
            SetValue(OuterGrid.Off, "OuterGrid", Operation.DefaultValue, true);
            SetValue(InnerGrid.Off, "InnerGrid", Operation.DefaultValue, true);

            SetValue(1.0, "GammaRed", Operation.DefaultValue, true);
            SetValue(1.0, "GammaGreen", Operation.DefaultValue, true);
            SetValue(1.0, "GammaBlue", Operation.DefaultValue, true);
            // SCurve starts at its minimum of 0.30, whereas ResetEdgeBlend later sets it to 1.0.
            SetValue(MinimumSCurve, "SCurve", Operation.DefaultValue, true);

            SetValue("Off", "Equipment", Operation.DefaultValue, true);

            //Display Physical Sizes
            SetValue(80, "LeftOverlap", Operation.DefaultValue, true);
            SetValue(80, "TopOverlap", Operation.DefaultValue, true);
            SetValue(80, "RightOverlap", Operation.DefaultValue, true);
            SetValue(80, "BottomOverlap", Operation.DefaultValue, true);

            SetValue(0, "PhysicalCenterX", Operation.DefaultValue, true);
            SetValue(0, "PhysicalCenterY", Operation.DefaultValue, true);

            // Physical sizes start at zero. In physical mode, UpdateSizeValues treats a width or
            // height of zero or less as unset and fills it from a positive canvas size.
            SetValue(0, "PhysicalWidth", Operation.DefaultValue, true);
            SetValue(0, "PhysicalHeight", Operation.DefaultValue, true);
            SetValue(0, "PhysicalRotation", Operation.DefaultValue, true);

            // These defaults go through SetValue directly because the public PhysicalPixelWidth
            // and PhysicalPixelHeight setters would silently drop a zero.
            SetValue(0, "PhysicalPixelWidth", Operation.DefaultValue, true);
            SetValue(0, "PhysicalPixelHeight", Operation.DefaultValue, true);
            
            SetValue(AudioEnable.On, "AudioEnable", Operation.DefaultValue, true);

            // With these defaults FramelockEnable is Off, so SetLockValues chooses between genlock
            // and off from GenlockSource and stores the result in LockMode.
            SetLockValues();

            //Ensure that pixel mode properties are correct on creation.
            UpdatePixelMode();

            // Mvx.Resolve looks the messenger up in the MvvmCross container, so an IMvxMessenger
            // must be registered before any connector is constructed.
            _wallPixelSizeChangedMessageToken = Mvx.Resolve<IMvxMessenger>().Subscribe<WallPixelSizeChangedMessage>(OnWallPixelSizeChanged);
        }

        /// <summary>
        /// Applies a new wall pixel pitch only when the sender is a VideoWallViewModel whose
        /// WallLayout equals this connector's Layout; connectors with no layout ignore every
        /// message. After storing both pitches it recomputes sizes and positions, so in canvas mode
        /// the physical values are rescaled from the unchanged canvas values.
        /// </summary>
        private void OnWallPixelSizeChanged(WallPixelSizeChangedMessage obj)
        {
            if (Layout is NoLayout) return;

            if (obj.Sender is VideoWallViewModel && (obj.Sender as VideoWallViewModel).WallLayout == Layout)
            {
                WallXPixelSize = obj.XPixelSize;
                WallYPixelSize = obj.YPixelSize;
                UpdateSizeValues(true);
            }
            
        }

        #region Device Properties

        [DeviceReadOnlyProperty]
        public HDCP_Active HDCP_Active
        {
            get { return (HDCP_Active)GetValue("HDCP_Active"); }
            // Device-reported values such as this one are stored with SetValueNoTrackUndo rather
            // than SetValue.
            set { SetValueNoTrackUndo(value, "HDCP_Active"); }
        }

        [DeviceReadOnlyProperty]
        public HDMI HDMI
        {
            get { return (HDMI)GetValue("HDMI"); }
            set { SetValueNoTrackUndo(value, "HDMI"); }
        }

        public ColourScale ColourScale
        {
            get { return (ColourScale)GetValue("ColourScale"); }
            set { SetValue(value, "ColourScale"); }
        }

        [PropertyTypeConverter(typeof(ReferencedResolutionTypeConverter))]
        [SerializationOrder(10)]
        public Resolution Resolution
        {
            get { return (Resolution)GetValue("Resolution"); }
            set
            {
                // A null resolution is ignored outright. The dependent sizes are rewritten only
                // when SetValue returns true. UpdateSizeValues then runs with its default
                // argument, so positions are recalculated as well.
                if (value != null
                    && SetValue(value, "Resolution"))
                {
                    SetResolutionProperties();
                    UpdateSizeValues();
                }

            }
        }

        /// <summary>
        /// Copies the active resolution into the device size, the canvas size and the physical
        /// pixel size. For 1920 by 1080, Width, CanvasWidth and PhysicalPixelWidth all become 1920,
        /// and the three heights become 1080. PhysicalPixelWidth and PhysicalPixelHeight keep their
        /// old values if the active size is zero or less, because their setters ignore such values.
        /// Width and Height are set first because the later lines read them.
        /// </summary>
        private void SetResolutionProperties()
        {
            Width = Resolution.HActive;
            Height = Resolution.VActive;
            CanvasWidth = Width;
            CanvasHeight = Height;
            PhysicalPixelWidth = Width;
            PhysicalPixelHeight = Height;
        }

        [DeviceReadOnlyProperty]
        public int Width
        {
            get { return (int)GetValue("Width"); }
            set { SetValue(value, "Width"); }
        }

        [DeviceReadOnlyProperty]
        public int Height
        {
            get { return (int)GetValue("Height"); }
            set { SetValue(value, "Height"); }
        }

        /// <summary>
        /// XmlIgnore keeps the layout out of the XML. OnWallPixelSizeChanged compares it with the
        /// wall's layout, and ToString prints it.
        /// </summary>
        [XmlIgnore]
        [DeviceWriteOnlyProperty]
        [PropertyTypeConverter(typeof(ReferencedLayoutTypeConverter))]
        public Layout Layout
        {
            get { return (Layout)GetValue("Layout"); }
            set { SetValue(value, "Layout"); }
        }

        /// <summary>
        /// Stored canvas width, also read and written through the CanvasWidth alias. In canvas mode
        /// XPixelSize uses it when it is smaller than PhysicalPixelWidth.
        /// </summary>
        public int WidthInLayout
        {
            get { return (int)GetValue("WidthInLayout"); }
            set { SetValue(value, "WidthInLayout"); }
        }

        public int HeightInLayout
        {
            get { return (int)GetValue("HeightInLayout"); }
            set { SetValue(value, "HeightInLayout"); }
        }

        /// <summary>
        /// Stored canvas centre; CanvasCenterX and CanvasCenterY read and write LayoutXCentre and
        /// LayoutYCentre.
        /// </summary>
        public int LayoutXCentre
        {
            get { return (int)GetValue("LayoutXCentre"); }
            set { SetValue(value, "LayoutXCentre"); }
        }

        public int LayoutYCentre
        {
            get { return (int)GetValue("LayoutYCentre"); }
            set { SetValue(value, "LayoutYCentre"); }
        }

        /// <summary>
        /// Stored canvas rotation, shared with the CanvasRotation alias.
        /// </summary>
        public int RotateOutDeg
        {
            get { return (int)GetValue("RotateOutDeg"); }
            set { SetValue(value, "RotateOutDeg"); }
        }

        public CutToBlack CutToBlack
        {
            get { return (CutToBlack)GetValue("CutToBlack"); }
            set { SetValue(value, "CutToBlack"); }
        }

        [XmlIgnore]
        [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
        [DoNotResetProperty]
        public VideoInputConnector GenlockSource
        {
            get { return (VideoInputConnector)GetValue("GenlockSource"); }
            set
            {
                // Each of the four raw lock fields raises LockStatus and LockSource after storing,
                // because LockStatus is computed from them. LockMode is not recomputed here;
                // SetLockValues does that.
                SetValue(value, "GenlockSource");
                RaisePropertyChanged(nameof(LockStatus));
                RaisePropertyChanged(nameof(LockSource));
            }
        }

        [XmlIgnore]
        [DeviceReadOnlyProperty]
        [DoNotResetProperty]
        public LockStatus Genlock
        {
            get { return (LockStatus)GetValue("Genlock"); }
            set
            {
                // Device-reported lock state, stored with SetValueNoTrackUndo. LockStatus returns
                // it when framelock is off and a genlock source is set.
                SetValueNoTrackUndo(value, "Genlock");
                RaisePropertyChanged(nameof(LockStatus));
                RaisePropertyChanged(nameof(LockSource));
            }
        }

        [XmlIgnore]
        [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
        [DoNotResetProperty]
        public VideoInputConnector FramelockSource
        {
            get { return (VideoInputConnector)GetValue("FramelockSource"); }
            set
            {
                SetValue(value, "FramelockSource");
                RaisePropertyChanged(nameof(LockStatus));
                RaisePropertyChanged(nameof(LockSource));
            }
        }

        [XmlIgnore]
        [DoNotResetProperty]
        public FramelockEnable FramelockEnable
        {
            get { return (FramelockEnable)GetValue("FramelockEnable"); }
            set
            {
                SetValue(value, "FramelockEnable");
                RaisePropertyChanged(nameof(LockStatus));
                RaisePropertyChanged(nameof(LockSource));
            }
        }

        [XmlIgnore]
        [DeviceReadOnlyProperty]
        [DoNotResetProperty]
        public LockStatus FramelockStatus
        {
            get { return (LockStatus)GetValue("FramelockStatus"); }
            set
            {
                SetValueNoTrackUndo(value, "FramelockStatus");
                RaisePropertyChanged(nameof(LockStatus));
                RaisePropertyChanged(nameof(LockSource));
            }
        }

        /// <summary>
        /// Copies the mode and source from another connector using the internal setters, which,
        /// unlike the public LockMode and LockSource setters, do not call the card's
        /// ApplyLockValues. The mode goes first: SetLockModeInternal fills the raw sources from
        /// this connector's current LockSource, and SetLockSourceInternal then replaces them with
        /// the referenced source, routed by the new mode. In the reverse order the source would be
        /// routed by the old mode.
        /// </summary>
        public void ApplyLockValues(VideoOutputConnector referenced)
        {
            SetLockModeInternal(referenced.LockMode);
            SetLockSourceInternal(referenced.LockSource);
        }

        /// <summary>
        /// Framelock takes precedence: when FramelockEnable is On, the framelock status is returned
        /// even if a genlock source is set. Otherwise a real genlock source yields Genlock, and
        /// with neither the result is LockStatus.Off. There is no setter; the raw-field setters
        /// raise its change notice.
        /// </summary>
        [InternalOnlyProperty]
        public LockStatus LockStatus
        {
            get
            {
                if (FramelockEnable == FramelockEnable.On) return FramelockStatus;

                if (!(GenlockSource is NoInputConnector)) return Genlock;

                return LockStatus.Off;
            }
        }

        [InternalOnlyProperty]
        [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
        [DoNotResetProperty]
        public VideoInputConnector LockSource
        {
            get { return (VideoInputConnector)GetValue("LockSource"); }
            set
            {
                // Routes the value into the raw source that matches the current mode. It then
                // passes this connector to the card's ApplyLockValues when Card is an OutputCard;
                // otherwise only this connector changes.
                SetLockSourceInternal(value);
                (Card as OutputCard)?.ApplyLockValues(this);
            }
        }

        /// <summary>
        /// With LockMode Off, or any value other than Genlock or Framelock, neither raw source is
        /// touched and only the LockSource key changes. A source picked while off is therefore
        /// kept, and SetLockModeInternal reuses it when genlock or framelock is later selected.
        /// </summary>
        private void SetLockSourceInternal(VideoInputConnector value)
        {
            switch (LockMode)
            {
                case LockMode.Genlock:
                    GenlockSource = value;
                    break;

                case LockMode.Framelock:
                    FramelockSource = value;
                    break;
            }
            SetValue(value, "LockSource");
        }

        [InternalOnlyProperty]
        [DoNotResetProperty]
        public LockMode LockMode
        {
            get { return (LockMode)GetValue("LockMode"); }
            set
            {
                // Rewrites the raw fields for the new mode, then passes this connector to the
                // card's ApplyLockValues when Card is an OutputCard.
                SetLockModeInternal(value);

                (Card as OutputCard)?.ApplyLockValues(this);
            }
        }

        /// <summary>
        /// Keeps the raw fields consistent with the mode. Genlock moves LockSource into
        /// GenlockSource and clears framelock. Framelock moves it into FramelockSource, enables
        /// framelock and clears the genlock source. Any other value clears all three. The raw
        /// fields are written before the LockMode key itself, and each of those writes raises its
        /// own LockStatus and LockSource notices.
        /// </summary>
        private void SetLockModeInternal(LockMode value)
        {
            switch (value)
            {
                case LockMode.Genlock:
                    GenlockSource = LockSource;
                    FramelockEnable = FramelockEnable.Off;
                    FramelockSource = InputConnector.NoInputConnector;
                    break;

                case LockMode.Framelock:                    
                    FramelockSource = LockSource;
                    FramelockEnable = FramelockEnable.On;
                    GenlockSource = InputConnector.NoInputConnector;
                    break;
                
                default:
                    FramelockEnable = FramelockEnable.Off;
                    GenlockSource = InputConnector.NoInputConnector;
                    FramelockSource = InputConnector.NoInputConnector;
                    break;
            }

            SetValue(value, "LockMode");
            RaisePropertyChanged("SetLockModeInternal");
            RaisePropertyChanged(nameof(LockStatus));
            RaisePropertyChanged(nameof(LockSource));
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool CanChangeLockSource => LockMode != LockMode.Off;

        [DoNotResetProperty]
        public DisplayType DisplayType
        {
            get { return (DisplayType)GetValue("DisplayType"); }
            set
            {
                SetValue(value, "DisplayType");
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool IsProjector => DisplayType == DisplayType.Projector;

        [PropertyTypeConverter(typeof(AnalogTypeTypeConverter))]
        public virtual AnalogType AnalogType
        {
            get { return (AnalogType)GetValue("AnalogType"); }
            set
            {
                SetValue(value, "AnalogType");
            }
        }

        public EdgeBlend_Mode EdgeBlend_Mode
        {
            get { return (EdgeBlend_Mode)GetValue("EdgeBlend_Mode"); }
            set { SetValue(value, "EdgeBlend_Mode"); }
        }

        public OuterGrid OuterGrid
        {
            get { return (OuterGrid)GetValue("OuterGrid"); }
            // The grid toggles are stored with SetValueNoTrackUndo, unlike EdgeBlend_Mode.
            set { SetValueNoTrackUndo(value, "OuterGrid"); }
        }

        public InnerGrid InnerGrid
        {
            get { return (InnerGrid)GetValue("InnerGrid"); }
            set { SetValueNoTrackUndo(value, "InnerGrid"); }
        }

        public int LeftEBPos
        {
            get { return (int)GetValue("LeftEBPos"); }
            set { SetValue(value, "LeftEBPos"); }
        }

        public int RightEBPos
        {
            get { return (int)GetValue("RightEBPos"); }
            set { SetValue(value, "RightEBPos"); }
        }

        public int TopEBPos
        {
            get { return (int)GetValue("TopEBPos"); }
            set { SetValue(value, "TopEBPos"); }
        }

        public int BottomEBPos
        {
            get { return (int)GetValue("BottomEBPos"); }
            set { SetValue(value, "BottomEBPos"); }
        }

        public int LeftOverlap
        {
            get { return (int)GetValue("LeftOverlap"); }
            set { SetValue(value, "LeftOverlap"); }
        }

        public int RightOverlap
        {
            get { return (int)GetValue("RightOverlap"); }
            set { SetValue(value, "RightOverlap"); }
        }

        public int TopOverlap
        {
            get { return (int)GetValue("TopOverlap"); }
            set { SetValue(value, "TopOverlap"); }
        }

        public int BottomOverlap
        {
            get { return (int)GetValue("BottomOverlap"); }
            set { SetValue(value, "BottomOverlap"); }
        }

        /// <summary>
        /// Black boost values are normally written together by SetBlackBoost, which derives the
        /// four edge values from the centre value.
        /// </summary>
        public int Centre_BB
        {
            get { return (int)GetValue("Centre_BB"); }
            set { SetValue(value, "Centre_BB"); }
        }

        public int Left_BB
        {
            get { return (int)GetValue("Left_BB"); }
            set { SetValue(value, "Left_BB"); }
        }

        public int Right_BB
        {
            get { return (int)GetValue("Right_BB"); }
            set { SetValue(value, "Right_BB"); }
        }

        public int Top_BB
        {
            get { return (int)GetValue("Top_BB"); }
            set { SetValue(value, "Top_BB"); }
        }

        public int Bottom_BB
        {
            get { return (int)GetValue("Bottom_BB"); }
            set { SetValue(value, "Bottom_BB"); }
        }

        public double GammaRed
        {
            get { return (double)GetValue("GammaRed"); }
            set { SetValue(value, "GammaRed"); }
        }

        public double GammaGreen
        {
            get { return (double)GetValue("GammaGreen"); }
            set { SetValue(value, "GammaGreen"); }
        }

        public double GammaBlue
        {
            get { return (double)GetValue("GammaBlue"); }
            set { SetValue(value, "GammaBlue"); }
        }

        public double SCurve
        {
            get { return (double)GetValue("SCurve"); }
            set
            {
                // Values below MinimumSCurve are raised to it rather than rejected, so setting 0.1
                // stores 0.30. There is no upper bound.
                if (value < MinimumSCurve) value = MinimumSCurve;

                SetValue(value, "SCurve");
            }
        }

        /// <summary>
        /// Editor geometry is held in _editorItemProperties, keyed by property name, rather than in
        /// the GetValue store. XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorTop
        {
            get { return _editorItemProperties.GetValue(this, nameof(EditorTop)); }
            set { _editorItemProperties.SetValue(this, value, nameof(EditorTop)); RaisePropertyChanged(nameof(EditorTop)); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorLeft
        {
            get { return _editorItemProperties.GetValue(this, nameof(EditorLeft)); }
            set { _editorItemProperties.SetValue(this, value, nameof(EditorLeft)); RaisePropertyChanged(nameof(EditorLeft)); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorWidth
        {
            get { return _editorItemProperties.GetValue(this, nameof(EditorWidth)); }
            // Also raises EditorWidthWithBezels, whose getter reads from the same
            // _editorItemProperties, so anything bound to it refreshes when the width changes.
            set { _editorItemProperties.SetValue(this, value, nameof(EditorWidth)); RaisePropertyChanged(nameof(EditorWidth)); RaisePropertyChanged(nameof(EditorWidthWithBezels)); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorHeight
        {
            get { return _editorItemProperties.GetValue(this, nameof(EditorHeight)); }
            // Also raises EditorHeightWithBezels, for the same reason as the width setter.
            set { _editorItemProperties.SetValue(this, value, nameof(EditorHeight)); RaisePropertyChanged(nameof(EditorHeight)); RaisePropertyChanged(() => EditorHeightWithBezels); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorWidthWithBezels
        {
            // Read-only here; the value is whatever _editorItemProperties returns for this name.
            get { return _editorItemProperties.GetValue(this, nameof(EditorWidthWithBezels)); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorHeightWithBezels
        {
            get { return _editorItemProperties.GetValue(this, nameof(EditorHeightWithBezels)); }
        }

        /// <summary>
        /// convenience accessor for transaltions between canvas and physical scalings
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public double WallXPixelSize
        {
            get;
            set;
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double WallYPixelSize
        {
            // Both pitches are plain auto-properties outside the value store. They start at 0 and
            // are set by OnWallPixelSizeChanged. While a pitch is 0, canvas-to-physical
            // conversions produce 0, and the physical-mode branches that divide by the pitch are
            // skipped.
            get;
            set;
        }

        /// <summary>
        /// Converts between canvas and physical sizes in the direction set by the editor pixel
        /// mode, using physical = canvas × pitch and canvas = physical ÷ pitch. Each result is
        /// rounded with Math.Round, which rounds halves to even. In physical mode a missing
        /// physical size is filled from a positive canvas size; otherwise the canvas size is
        /// derived from the physical one. In canvas mode the physical size is always recomputed,
        /// and any other pixel mode changes nothing here.
        /// </summary>
        public void UpdateSizeValues(bool updatePosition = true)
        {
            var recalculatePhysicalPositions = false;

            //Update Physical or Canvas size property based on current editor mode.
            switch (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode)
            {
                case PixelMode.Physical:
                    // Example: PhysicalWidth 0, CanvasWidth 1920 and WallXPixelSize 0.5 give
                    // PhysicalWidth 960 and mark positions for recalculation. With PhysicalWidth
                    // already 960 and the same pitch, CanvasWidth becomes 1920 instead. Only this
                    // width branch sets recalculatePhysicalPositions; the height branch does not.
                    if (PhysicalWidth <= 0 && CanvasWidth > 0)
                    {
                        PhysicalWidth = ((int)Math.Round(CanvasWidth * WallXPixelSize, 0));
                        recalculatePhysicalPositions = true;
                    }
                    else if (WallXPixelSize > 0)
                    {
                        // The canvas width is derived only once a wall pixel pitch is known.
                        CanvasWidth = ((int)Math.Round(PhysicalWidth / WallXPixelSize, 0));
                    }

                    // An unset PhysicalHeight is filled from a positive CanvasHeight even when
                    // WallYPixelSize is 0, in which case it stays 0.
                    if (PhysicalHeight <= 0 && CanvasHeight > 0)
                    {
                        PhysicalHeight = ((int)Math.Round(CanvasHeight * WallYPixelSize, 0));
                    }
                    else if (WallYPixelSize > 0)
                    {
                        CanvasHeight = ((int)Math.Round(PhysicalHeight / WallYPixelSize, 0));
                    }
                    break;
                case PixelMode.Canvas:
                    // Canvas values are the source here: CanvasWidth 1920 with a pitch of 0.5
                    // gives PhysicalWidth 960, and a pitch of 0 gives 0.
                    PhysicalWidth = ((int)Math.Round(CanvasWidth * WallXPixelSize, 0));
                    PhysicalHeight = ((int)Math.Round(CanvasHeight * WallYPixelSize, 0));
                    break;
            }

            // If we need to update the position then do it
            if (updatePosition)
            {
                // Positions follow sizes. The flag is passed on so that a newly filled physical
                // width also gets its physical centre from the canvas centre.
                UpdatePositionValues(recalculatePhysicalPositions);
            }
        }

        /// <summary>
        /// Applies the same direction rules as UpdateSizeValues to the centres. In physical mode
        /// the flag decides: true converts the canvas centre into physical units, and false derives
        /// each canvas centre from the physical one, skipping an axis whose pitch is 0 to avoid
        /// dividing by zero. Example: CanvasCenterX 960 with a pitch of 0.5 gives PhysicalCenterX
        /// 480.
        /// </summary>
        private void UpdatePositionValues(bool recalculatePhysicalPostions = false)
        {
            //Update Physical or Canvas size property based on current editor mode.
            switch (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode)
            {
                case PixelMode.Physical:
                    if (recalculatePhysicalPostions)
                    {
                        PhysicalCenterX = (int)Math.Round(CanvasCenterX * WallXPixelSize, 0);
                        PhysicalCenterY = (int)Math.Round(CanvasCenterY * WallYPixelSize, 0);
                    }
                    else
                    {
                        // The canvas centre is derived only once a wall pixel pitch is known.
                        if (WallXPixelSize > 0)
                            CanvasCenterX = (int)Math.Round(PhysicalCenterX / WallXPixelSize, 0);
                        if (WallYPixelSize > 0)
                            CanvasCenterY = (int)Math.Round(PhysicalCenterY / WallYPixelSize, 0);
                    }
                    break;
                case PixelMode.Canvas:
                    PhysicalCenterX = (int)Math.Round(CanvasCenterX * WallXPixelSize, 0);
                    PhysicalCenterY = (int)Math.Round(CanvasCenterY * WallYPixelSize, 0);
                    break;
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double AspectRatio { get; set; }

        /// <summary>
        /// Physical height over width as a double; for example, 900 over 1600 gives 0.5625. The
        /// cast to double keeps the fraction that integer division would drop.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        private double CurrentAspectRatio => PhysicalHeight / (double)PhysicalWidth;

        /// <summary>
        /// After the base update, raises change notices for both the Bezel and PhysicalBezel
        /// properties, because the Bezel getters return different units depending on the current
        /// editor pixel mode.
        /// </summary>
        public override void UpdatePixelMode()
        {
            base.UpdatePixelMode();

            RaisePropertyChanged(nameof(BezelLeft));
            RaisePropertyChanged(nameof(BezelTop));
            RaisePropertyChanged(nameof(BezelRight));
            RaisePropertyChanged(nameof(BezelBottom));
            RaisePropertyChanged(nameof(PhysicalBezelLeft));
            RaisePropertyChanged(nameof(PhysicalBezelTop));
            RaisePropertyChanged(nameof(PhysicalBezelRight));
            RaisePropertyChanged(nameof(PhysicalBezelBottom));
        }

        /// <summary>
        /// In Canvas mode the value is in canvas pixels, converted with the wall X pitch (Y pitch for
        /// the top and bottom bezels) and rounded. Otherwise it is the stored physical value.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelLeft
        {
            get
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    return ((int)Math.Round(PhysicalBezelLeft / WallXPixelSize, 0));
                }
                else
                {
                    return PhysicalBezelLeft;
                }
            }
            // The round trip is not exact in canvas mode. With a pitch of 0.5, setting 3 stores
            // round(1.5) = 2 by round-half-to-even, and reading back gives 4. Only the BezelLeft
            // notice is raised here.
            set
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    PhysicalBezelLeft = ((int)Math.Round(value * WallXPixelSize, 0));
                }
                else
                {
                    PhysicalBezelLeft = value;
                }
                RaisePropertyChanged(nameof(BezelLeft));
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelTop
        {
            get
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    return ((int)Math.Round(PhysicalBezelTop / WallYPixelSize, 0));
                }
                else
                {
                    return PhysicalBezelTop;
                }
            }
            // The same conversion as BezelLeft, but on the vertical pitch.
            set
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    PhysicalBezelTop = ((int)Math.Round(value * WallYPixelSize, 0));
                }
                else
                {
                    PhysicalBezelTop = value;
                }
                RaisePropertyChanged(nameof(BezelTop));
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelRight
        {
            get
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    return ((int)Math.Round(PhysicalBezelRight / WallXPixelSize, 0));
                }
                else
                {
                    return PhysicalBezelRight;
                }
                
            }
            // The same conversion as BezelLeft, on the horizontal pitch.
            set
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    PhysicalBezelRight = ((int)Math.Round(value * WallXPixelSize, 0));
                }
                else
                {
                    PhysicalBezelRight = value;
                }
                RaisePropertyChanged(nameof(BezelRight));
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelBottom
        {
            get
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    return ((int)Math.Round(PhysicalBezelBottom / WallYPixelSize, 0));
                }
                else
                {
                    return PhysicalBezelBottom;
                }
            }
            // The same conversion as BezelTop, on the vertical pitch.
            set
            {
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    PhysicalBezelBottom = ((int)Math.Round(value * WallYPixelSize, 0));
                }
                else
                {
                    PhysicalBezelBottom = value;
                }
                RaisePropertyChanged(nameof(BezelBottom));
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int SnapDistance
        {
            // Read from _editorItemProperties; there is no setter.
            get { return _editorItemProperties.GetValue(this, nameof(SnapDistance)); }
        }

        /// <summary>
        /// Physical size of one pixel horizontally: PhysicalWidth divided by a pixel count. In
        /// canvas mode the count is the smaller of WidthInLayout and PhysicalPixelWidth; otherwise
        /// it is PhysicalPixelWidth. With PhysicalWidth 1000, PhysicalPixelWidth 1920 and
        /// WidthInLayout 960, the result is 1000/960 ≈ 1.042 in canvas mode and 1000/1920 ≈ 0.521
        /// in physical mode. A count of 0 returns 0 instead of dividing.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public double XPixelSize
        {
            get
            {
                int totalNumberOfXPixels = 0;
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    totalNumberOfXPixels = WidthInLayout < PhysicalPixelWidth ? WidthInLayout : PhysicalPixelWidth;
                }
                else
                {
                    totalNumberOfXPixels = PhysicalPixelWidth;
                }
                if(totalNumberOfXPixels == 0)
                {
                    return 0;
                }
                return PhysicalWidth / Convert.ToDouble(totalNumberOfXPixels);
            }
        }

        /// <summary>
        /// Vertical counterpart of XPixelSize, built from the heights in the same way.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public double YPixelSize
        {
            get
            {
                int totalNumberOfYPixels = 0;
                if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                {
                    totalNumberOfYPixels = HeightInLayout < PhysicalPixelHeight ? HeightInLayout : PhysicalPixelHeight;
                }
                else
                {
                    totalNumberOfYPixels = PhysicalPixelHeight;
                }
                if (totalNumberOfYPixels == 0)
                {
                    return 0;
                }
                return PhysicalHeight / Convert.ToDouble(totalNumberOfYPixels);
            }
        }

        public int PhysicalCenterX
        {
            get { return (int)GetValue("PhysicalCenterX"); }
            set { SetValue(value, "PhysicalCenterX"); }
        }

        public int PhysicalCenterY
        {
            get { return (int)GetValue("PhysicalCenterY"); }
            set { SetValue(value, "PhysicalCenterY"); }
        }

        public int PhysicalWidth
        {
            get { return (int)GetValue("PhysicalWidth"); }
            set { SetValue(value, "PhysicalWidth"); }
        }

        public int PhysicalHeight
        {
            get { return (int)GetValue("PhysicalHeight"); }
            set { SetValue(value, "PhysicalHeight"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalRotation
        {
            get { return (int)GetValue("PhysicalRotation"); }
            set { SetValue(value, "PhysicalRotation"); }
        }

        /// <summary>
        /// Zero and negative values are dropped silently, so once a positive count has been stored
        /// it stays positive. That keeps the divisor in XPixelSize non-zero in physical mode.
        /// </summary>
        public int PhysicalPixelWidth
        {
            get { return (int)GetValue("PhysicalPixelWidth"); }
            set { if (value > 0) SetValue(value, "PhysicalPixelWidth"); }
        }

        /// <summary>
        /// Same rule as PhysicalPixelWidth: values of zero or less are ignored.
        /// </summary>
        public int PhysicalPixelHeight
        {
            get { return (int)GetValue("PhysicalPixelHeight"); }
            set { if (value > 0) SetValue(value, "PhysicalPixelHeight"); }
        }

        public int PhysicalBezelTop
        {
            get { return (int)GetValue("PhysicalBezelTop"); }
            set { SetValue(value, "PhysicalBezelTop"); }
        }

        public int PhysicalBezelBottom
        {
            get { return (int)GetValue("PhysicalBezelBottom"); }
            set { SetValue(value, "PhysicalBezelBottom"); }
        }

        public int PhysicalBezelLeft
        {
            get { return (int)GetValue("PhysicalBezelLeft"); }
            set { SetValue(value, "PhysicalBezelLeft"); }
        }

        public int PhysicalBezelRight
        {
            get { return (int)GetValue("PhysicalBezelRight"); }
            set { SetValue(value, "PhysicalBezelRight"); }
        }

        /// <summary>
        /// Computed from IsProjector on every read, so it always follows DisplayType.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public BezelOption BezelOption
        {
            get { return IsProjector  ? BezelOption.Immoveable : BezelOption.Moveable; }
            set { /*no-op -- get is calculated on the fly*/ }
        }

        /// <summary>
        /// The Canvas properties are aliases that read and write the LayoutXCentre, LayoutYCentre,
        /// WidthInLayout, HeightInLayout and RotateOutDeg keys, so both names share one stored
        /// value.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasCenterX
        {
            get { return LayoutXCentre; }
            set { LayoutXCentre = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasCenterY
        {
            get { return LayoutYCentre; }
            set { LayoutYCentre = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasWidth
        {
            get { return WidthInLayout; }
            set { WidthInLayout = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasHeight
        {
            get { return HeightInLayout; }
            set { HeightInLayout = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasRotation
        {
            get { return RotateOutDeg; }
            set { RotateOutDeg = value; }
        }

		/// <summary>
		/// Pixels per micron used for calculations on the device properties panel. Not serialisable.
		/// </summary>
		[XmlIgnore]
        [InternalOnlyProperty]
        public double CanvasXPixelsPerMicron
        {
            get { return _canvasXPixelsPerMicron; }
            set { _canvasXPixelsPerMicron = value; }
        }

		/// <summary>
		/// Pixels per micron used for calculations on the device properties panel. Not serialisable.
		/// </summary>
		[XmlIgnore]
        [InternalOnlyProperty]
        public double CanvasYPixelsPerMicron
        {
            get { return _canvasYPixelsPerMicron; }
            set { _canvasYPixelsPerMicron = value; }
        }

        /// <summary>
        /// Plain backing fields outside the value store, starting at 1.
        /// </summary>
        private double _canvasXPixelsPerMicron = 1;
        private double _canvasYPixelsPerMicron = 1;

        [XmlIgnore]
        [InternalOnlyProperty]
        public int Zorder { get; set; }

        [InternalOnlyProperty]
        public bool HasPositionError
        {
            get { return (bool)GetValue("HasPositionError"); }
            set { SetValue(value, "HasPositionError"); }
        }

        /// <summary>
        /// Used for undo / redo if we are dropping something onto an editor item.  
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public PortablePoint InitialDropPoint { get; set; }

        [XmlIgnore]
        [InternalOnlyProperty]
        public EdgeBlendPairOverlapSide OverlappingSides { get; set; }

        [DoNotResetProperty]
        public string Equipment
        {
            get { return (string)GetValue("Equipment"); }
            // Double-quote characters are removed before storing, so a name typed with quotes is
            // saved without them. The constructor default is the text Off.
            set { SetValue(value.Replace("\"", ""), "Equipment"); }
        }

        public AudioEnable AudioEnable
        {
            get { return (AudioEnable)GetValue("AudioEnable"); }
            set { SetValue(value, "AudioEnable"); }
        }

		public AudioMute AudioMute
		{
			get { return (AudioMute)GetValue("AudioMute"); }
            set { SetValue(value, "AudioMute"); }
		}

        /// <summary>
        /// Splits a black boost into edge values. The centre gets the full value, left and top get
        /// one third rounded up, and right and bottom get one third rounded down. For 10 this gives
        /// centre 10, left and top 4, right and bottom 3. For 9 every edge gets 3. For -10 the
        /// rounding gives -3 for left and top and -4 for right and bottom.
        /// </summary>
        public void SetBlackBoost(int blackBoost)
        {
            var left = Convert.ToInt32(Math.Ceiling(blackBoost / 3.0));
            var right = Convert.ToInt32(Math.Floor(blackBoost / 3.0));

            Centre_BB = blackBoost;
            Left_BB = left;
            Top_BB = left;
            Right_BB = right;
            Bottom_BB = right;
        }

        /// <summary>
        /// Turns edge blending and both grids off and zeroes the overlaps, blend positions and
        /// black boost values listed. It sets SCurve to 1.0, which is above the clamp. The three
        /// gammas go back to 1.0 only when clearGammaValue is true; by default they are kept.
        /// </summary>
        public void ResetEdgeBlend(bool clearGammaValue = false)
        {
            EdgeBlend_Mode = EdgeBlend_Mode.Off;
            OuterGrid = OuterGrid.Off;
            InnerGrid = InnerGrid.Off;

            RightOverlap = 0;
            LeftOverlap = 0;
            TopOverlap = 0;
            BottomOverlap = 0;
            BottomEBPos = 0;
            TopEBPos = 0;
            LeftEBPos = 0;
            RightEBPos = 0;
            Centre_BB = 0;
            Bottom_BB = 0;
            Left_BB = 0;
            Right_BB = 0;
            SCurve = 1.0;

            if (clearGammaValue)
            {
                GammaBlue = 1.0;
                GammaRed = 1.0;
                GammaGreen = 1.0;
            }
        }

        public override string ToString()
        {
            // Appends the layout in square brackets after the base text.
            return $"{base.ToString()} [{Layout}]";
        }

        public override void OnDeserialised(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // Rebuilds LockMode and LockSource from the raw lock fields before the base handler
            // runs.
            SetLockValues();
            
            base.OnDeserialised(node, manager, parameters);
        }

        /// <summary>
        /// Derives the lock summary from the raw fields, writing the keys through SetValue directly
        /// so neither public setter runs: the raw sources are not rewritten and the card is not
        /// called. Framelock On wins. Otherwise a real genlock source gives genlock mode with that
        /// source. Otherwise the mode is Off and LockSource keeps whatever it held. Example:
        /// FramelockEnable Off with an input set as GenlockSource gives LockMode Genlock and
        /// LockSource set to that input.
        /// </summary>
        public void SetLockValues()
        {            
            // if the genlock source is set...
            if (FramelockEnable == FramelockEnable.Off && !(GenlockSource is NoInputConnector) )
            {
                SetValue(GenlockSource, "LockSource");
                SetValue(LockMode.Genlock, "LockMode");
            }
            else if (FramelockEnable == FramelockEnable.On)
            {
                SetValue(FramelockSource, "LockSource");
                SetValue(LockMode.Framelock, "LockMode");
            }
            else
            {
                SetValue(LockMode.Off, "LockMode");
            }

            //Make sure any attached UI is updated
            RaiseAllPropertiesChanged();
        }
        #endregion

    }
}
