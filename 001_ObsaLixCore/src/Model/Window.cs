/*
 * Models one video window of a configuration as named values held in the base class's
 * GetValue/SetValue store, with defaults seeded by the constructor. After construction, Create
 * binds the window to a configuration and a number and builds the collection of outputs that
 * follow it. OnDeserialised adds to that collection the audio outputs whose AudioFollowWindow
 * equals the number. Messenger subscriptions keep the window in step: wall pixel-size messages
 * rescale its geometry through UpdateSizeValues and UpdatePositionValues, WDPQ change messages
 * refresh the quality selection, and follow messages add or remove channels. Canvas-unit and
 * physical-unit geometry are converted by the wall pixel sizes, in a direction set by the editor's
 * pixel mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Sorting a list of windows uses CompareTo, which compares Zorder, so lower Zorder comes
    /// first.
    /// </summary>
    public class Window : DaltalinBase, IPlaceableItem, IComparable<Window>
    {
        /// <summary>
        /// FullName fills this with Number, e.g. number 3 gives "Window3".
        /// </summary>
        public static readonly string NameFormat = "Window{0}";
        /// <summary>
        /// Stores defaults for the input, canvas, flips, shrink flags, physical geometry and label
        /// settings. Only after that does it call UpdatePixelMode and subscribe to three messenger
        /// messages, so no handler can run against values that have not yet been seeded.
        /// </summary>
        public Window()                                             
        {
            // Input defaults to the shared NoInputConnector object and Canvas to Canvas.NoCanvas,
            // not to null, so WindowInfos and DoWallPixelSizeChanged test for these sentinels.
            SetValue<NoInputConnector> ( InputConnector.NoInputConnector, "Input", Operation.DefaultValue, true );
            SetValue<Canvas>           ( Model.Canvas.NoCanvas,            "Canvas", Operation.DefaultValue, true );
            SetValue<PortableColor>    ( new PortableColor(),              "BdrRGB", Operation.DefaultValue, true );

            SetValue<HFlip>            ( Model.HFlip.Off,                  "HFlip",  Operation.DefaultValue, true );
            SetValue<VFlip>            ( Model.VFlip.Off,                  "VFlip",  Operation.DefaultValue, true );

            SetValue<AccountForBezel>     ( Model.AccountForBezel.No,        "AccountForBezel",     Operation.DefaultValue, true );                 
            SetValue<SCFTB>            ( Model.SCFTB.Off,                  "SCFTB",               Operation.DefaultValue, true );
            SetValue<SCHShrink>        ( Model.SCHShrink.Off,              "SCHShrink",           Operation.DefaultValue, true );
            SetValue<SCVShrink>        ( Model.SCVShrink.Off,              "SCVShrink",           Operation.DefaultValue, true );

            // Physical values start at UNSET_VALUE, which is negative. In physical pixel mode,
            // UpdateSizeValues treats a physical size that is zero or below as unset and derives
            // it from the canvas size.
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalCenterX",     Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalCenterY",     Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalWidth",       Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalHeight",      Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalRotation",    Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalPixelWidth",  Operation.DefaultValue, true );
            SetValue<int>              ( UNSET_VALUE,                      "PhysicalPixelHeight", Operation.DefaultValue, true );

            SetValue<LabelEnabled>     ( Model.LabelEnabled.Off,           "LabelEnabled",        Operation.DefaultValue, true );
            SetValue<LabelFormat>      ( Model.LabelFormat.CustomText,     "LabelFormat",         Operation.DefaultValue, true );
            // Label offsets start at 1, position at 0 and text size at 32; the text starts empty
            // with the CustomText format.
            SetValue<int>              ( 0,                                "LabelPosition",       Operation.DefaultValue, true );
            SetValue<int>              ( 1,                                "LabelXOffset",        Operation.DefaultValue, true );
            SetValue<int>              ( 1,                                "LabelYOffset",        Operation.DefaultValue, true );
            SetValue<int>              ( 32,                               "LabelTextSize",       Operation.DefaultValue, true );
            SetValue<string>           ( string.Empty,                     "LabelText",           Operation.DefaultValue, true );

            UpdatePixelMode();

            // The returned tokens are kept in fields because an MvvmCross messenger subscription
            // ends once its token is garbage collected.
            _wallPixelSizeChangedMessageToken = Mvx.Resolve<IMvxMessenger>().Subscribe<WallPixelSizeChangedMessage>         ( DoWallPixelSizeChanged );
            _propertyChangedMessageToken      = Mvx.Resolve<IMvxMessenger>().Subscribe<Core.MVVM.PropertyChangedMessage>   ( DoPropertyChangedMessage );
            _followedWindowChangedToken       = Mvx.Resolve<IMvxMessenger>().Subscribe<FollowedWindowChangedMessage>       ( DoFollowedWindowChangedMessage );
        }

        /// <summary>
        /// Both ratios read as 1 until a caller sets them through CanvasXPixelsPerMicron and
        /// CanvasYPixelsPerMicron.
        /// </summary>
        private double _canvasXPixelsPerMicron = 1;
        private double _canvasYPixelsPerMicron = 1;

        /// <summary>
        /// Returns early for messages from other configurations. When a channel moves from window 2
        /// to window 5, window 2 removes it from FollowedByOutputs and window 5 adds it. If the old
        /// and new windows are both this one, the remove and then the add leave the channel in the
        /// collection. Create must already have run, because it builds FollowedByOutputs.
        /// </summary>
        private void DoFollowedWindowChangedMessage(FollowedWindowChangedMessage obj)
        {
            if (Configuration != obj.Channel.Configuration)
                return;
            if (obj.OldWindow == Number)
                FollowedByOutputs.Remove(obj.Channel);
            if (obj.NewWindow == Number)
                FollowedByOutputs.Add(obj.Channel);
        }

        /// <summary>
        /// Holding these tokens for the window's lifetime keeps its three subscriptions alive.
        /// </summary>
        private MvxSubscriptionToken _wallPixelSizeChangedMessageToken;
        private MvxSubscriptionToken _propertyChangedMessageToken;
        private MvxSubscriptionToken _followedWindowChangedToken;

        /// <summary>
        /// A WDPQ change from any window refreshes this window's SelectedWindowInfoIndex, because
        /// WindowInfos comes from statistics generated over the whole configuration.
        /// </summary>
        private void DoPropertyChangedMessage(Core.MVVM.PropertyChangedMessage obj)
        {
            if (obj.PropertyName == "WDPQ")
            {
                RaisePropertyChanged("SelectedWindowInfoIndex");

                // WindowInfos is re-raised only when another window sent the message. The sender's
                // own WDPQ setter has already raised SelectedWindowInfoIndex.
                if (obj.Sender != this)
                    RaisePropertyChanged("WindowInfos");
            }
        }

        /// <summary>
        /// Returns early for windows without a canvas. Only a VideoWallViewModel sender is
        /// recognised, and its zero-based VideoWallIndex is shifted by one to match one-based
        /// canvas numbers, so index 0 updates windows on canvas 1. Any other sender leaves sender
        /// at -1, and the message is ignored.
        /// </summary>
        private void DoWallPixelSizeChanged(WallPixelSizeChangedMessage obj)
        {
            if (Canvas is NoCanvas) return;

            int sender = -1;
            if (obj.Sender is VideoWallViewModel)
                sender = (obj.Sender as VideoWallViewModel).VideoWallIndex + 1;
                       
            if (sender >= 0 && sender == Canvas.Number)
            {
                // The new sizes are stored before UpdateSizeValues runs, because every conversion
                // in it reads WallXPixelSize and WallYPixelSize.
                WallXPixelSize = obj.XPixelSize;
                WallYPixelSize = obj.YPixelSize;
                UpdateSizeValues();
            }
        }
                            
        /// <summary>
        /// Must run after construction and before FollowedByOutputs is used, because the collection
        /// is null until here. Configuration is assigned first because the anonymous object passed
        /// to ObjectCreator reads it at that moment.
        /// </summary>
        public void Create(CORIOmaster configuration, int number)
        {
            Configuration   = configuration;
            Number          = number;
            FollowedByOutputs = ObjectCreator.Create<FollowedOutputConnectorCollection>(new { Configuration });
        }

        /// <summary>
        /// The getter formats Number. The setter takes the first run of digits in the text, so
        /// "Window12" sets Number to 12. Text without digits leaves Number unchanged, and a digit
        /// run beyond the int range makes int.Parse throw.
        /// </summary>
        public override string FullName
        {
            get { return string.Format(NameFormat, Number); }
            set
            {
                Match match = Regex.Match(value, string.Format(@"(?<NUMBER>\d+)"));
                if (match.Success)
                    Number = int.Parse(match.Groups["NUMBER"].Value);
            }
        }

        /// <summary>
        /// FullName is raised only when SetValue returns true for the new number, because FullName
        /// is derived from Number.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        [DoNotResetProperty]
        public int Number
        {
            get { return (int)GetValue("Number"); }
            set
            {
                if (SetValue(value, "Number"))
                    RaisePropertyChanged("FullName");
            }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        [PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
        public virtual VideoInputConnector Input
        {
            get { return (VideoInputConnector)GetValue("Input"); }
            set { SetValue(value, "Input"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        [DoNotResetProperty]
        public FollowedOutputConnectorCollection FollowedByOutputs { get; private set; }

        [XmlIgnore]
        [DeviceWriteOnlyProperty]
        [PropertyTypeConverter(typeof(ReferencedCanvasTypeConverter))]
        public virtual Canvas Canvas
        {
            get { return (Canvas)GetValue("Canvas"); }
            set { SetValue(value, "Canvas"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public Region Region
        {
            get { return (Region)GetValue("Region"); }
            set { SetValue(value, "Region"); }
        }
                        
        /// <summary>
        /// KeyFrameOrder 10 to 40 ranks width, height, X centre and Y centre. The physical
        /// counterparts further down reuse the same numbers in the same order.
        /// </summary>
        [KeyFrameOrder(10)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int CanWidth
        {
            get { return (int)GetValue("CanWidth"); }
            set { SetValue(value, "CanWidth"); }
        }

        [KeyFrameOrder(20)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int CanHeight
        {
            get { return (int)GetValue("CanHeight"); }
            set { SetValue(value, "CanHeight"); }
        }

        [KeyFrameOrder(30)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int CanXCentre
        {
            get { return (int)GetValue("CanXCentre"); }
            set { SetValue(value, "CanXCentre"); }
        }

        [KeyFrameOrder(40)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int CanYCentre
        {
            get { return (int)GetValue("CanYCentre"); }
            set { SetValue(value, "CanYCentre"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool HasPositionError
        {
            get { return (bool)GetValue("HasPositionError"); }
            set { SetValue(value, "HasPositionError"); }
        }

        /// <summary>
        /// This is the only key CompareTo uses.
        /// </summary>
        [KeyFrameType(KeyFrameType.Discrete)]
        public virtual int Zorder
        {
            get { return (int)GetValue("Zorder"); }
            set { SetValue(value, "Zorder"); }
        }

        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int RotateDeg
        {
            get { return (int)GetValue("RotateDeg"); }
            set { SetValue(value, "RotateDeg"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int WDP { get; set; }


        /// <summary>
        /// On a change, SelectedWindowInfoIndex is raised as well, because its getter searches
        /// WindowInfos for this value.
        /// </summary>
        [DoNotResetProperty]
        public virtual int WDPQ
        {
            get { return (int)GetValue("WDPQ"); }
            set
            {
                if (SetValue(value, "WDPQ"))
                {
                    RaisePropertyChanged("SelectedWindowInfoIndex");
                }
            }
        }

        /// <summary>
        /// The getter returns the index of the WindowInfos entry whose quality TypeID equals WDPQ,
        /// or -1 when no entry matches. With no canvas, WindowInfos is empty, so the result is -1.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int SelectedWindowInfoIndex
        {
            get
            {

                return WindowInfos?.FindIndex((wi) => wi.WindowQuality.TypeID == WDPQ) ?? -1;
            }
            set
            {
                // A value of -1 or an empty list leaves WDPQ unchanged. The change notification is
                // still raised, so a bound view re-reads the getter and shows the index that
                // really matches WDPQ.
                if (value != -1 && WindowInfos.Count != 0)
                    WDPQ = (WindowInfos[value].WindowQuality.TypeID);
                RaisePropertyChanged("SelectedWindowInfoIndex");
            }
        }

        /// <summary>
        /// Scaler units the window's quality (WDPQ) takes, e.g. 2 for EHQ; 0 when WDPQ matches no
        /// quality, as such a window is left out of every budget.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int Weight => WindowInfos.FirstOrDefault(wi => wi.WindowQuality.TypeID == WDPQ)?.WindowQuality.ScalerWeight ?? 0;

        /// <summary>
        /// Without a configuration, or with NoCanvas, this returns a new empty collection.
        /// Otherwise it regenerates the statistics on every read and picks the entry for this
        /// window's canvas, turning the one-based Number into a zero-based index: canvas 2 reads
        /// CanvasInfos[1]. Weight and SelectedWindowInfoIndex each read this property, so each call
        /// runs a full generation.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public WindowInfoCollection WindowInfos
        {
            get
            {
                if (Configuration == null || Canvas == Canvas.NoCanvas)
                    return new WindowInfoCollection();
                var c = Configuration;
                var canvasIndex = this.Canvas.Number - 1;
                return c.Variant.WindowQualityProvider.GenerateStatistics(c, this).CanvasInfos[canvasIndex].WindowInfoForEachQuality;
            }
        }


        [XmlIgnore] [InternalOnlyProperty]
        public int VerticalQuality
        {
            get
            {
                var i = WDPQ;
                switch (i)
                {
                    // The pairs match HorzontalQuality by WDPQ. For example, 2048 gives 2048 x
                    // 1280, 1024 gives 1024 x 640 and 4096 gives 4096 x 2560. Any other WDPQ falls
                    // back to 224 x 128.
                    case 2048:
                        return 1280;
                    case 1024:
                        return 640;
                    case 4096:
                        return 2560;
                    default:
                        return 128;
                }
            }
        }

        /// <summary>
        /// Returns WDPQ itself for 1024, 2048 and 4096 and 224 for any other value, giving the
        /// width half of each pair in VerticalQuality.
        /// </summary>
        [XmlIgnore] [InternalOnlyProperty]
        public int HorzontalQuality
        {
            get
            {
                var i = WDPQ;
                switch (i)
                {
                    case 2048:
                        return 2048;
                    case 1024:
                        return 1024;
                    case 4096:
                        return 4096;
                    default:
                        return 224;
                }
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool IsAvailable
        {
            get {
                
                return Canvas == null && WDPQ!=1;
            }
        }


        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int BdrPixWidth
        {
            get { return (int)GetValue("BdrPixWidth"); }
            set { SetValue(value, "BdrPixWidth"); }
        }

        [KeyFrameType(KeyFrameType.Linear)]
        [PropertyTypeConverter(typeof(PortableColorStringTypeConverter))]
        public virtual PortableColor BdrRGB
        {
            get { return (PortableColor)GetValue("BdrRGB"); }
            set { SetValue(value, "BdrRGB"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public HFlip HFlip
        {
            get { return (HFlip)GetValue("HFlip"); }
            set { SetValue(value, "HFlip"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public VFlip VFlip
        {
            get { return (VFlip)GetValue("VFlip"); }
            set { SetValue(value, "VFlip"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public virtual AccountForBezel AccountForBezel
        {
            get { return (AccountForBezel)GetValue("AccountForBezel"); }
            set { SetValue(value, "AccountForBezel"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public SCFTB SCFTB
        {
            get { return (SCFTB)GetValue("SCFTB"); }
            set { SetValue(value, "SCFTB"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public SCHShrink SCHShrink
        {
            get { return (SCHShrink)GetValue("SCHShrink"); }
            set { SetValue(value, "SCHShrink"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public SCVShrink SCVShrink
        {
            get { return (SCVShrink)GetValue("SCVShrink"); }
            set { SetValue(value, "SCVShrink"); }
        }

        [KeyFrameType(KeyFrameType.Discrete)]
        public int SCSpin
        {
            get { return (int)GetValue("SCSpin"); }
            set { SetValue(value, "SCSpin"); }
        }

        public int FTB
        {
            get { return (int)GetValue("FTB"); }
            set { SetValue(value, "FTB"); }
        }

        /// <summary>
        /// Reads true when SCSpin is non-zero or the stored flag is set. The setter writes SCSpin
        /// as 1 or 0 before storing the flag, so after setting false both sources read false. Other
        /// non-zero SCSpin values come only from writing SCSpin directly.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public bool SpinEnabled
        {
            get { return SCSpin != 0 || (bool)GetValue("SpinEnabled"); }
            set
            {
                if (value)
                    SCSpin = 1;
                else
                    SCSpin = 0;
                SetValue(value, "SpinEnabled");
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool Visible
        {
            get { return (bool)GetValue("Visible"); }
            set { SetValue(value, "Visible"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool Selected
        {
            get { return (bool)GetValue("Selected"); }
            set { SetValue(value, "Selected"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public bool IsAudioFollowed
        {
            get { return (bool)GetValue("IsAudioFollowed"); }
            set { SetValue(value, "IsAudioFollowed"); }
        }

        /// <summary>
        /// Editor geometry is kept in _editorItemProperties rather than the base value store, so
        /// these setters raise their own change notifications.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorTop
        {
            get { return _editorItemProperties.GetValue(this, "EditorTop"); }
            set { _editorItemProperties.SetValue(this, value, "EditorTop"); RaisePropertyChanged("EditorTop"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorLeft
        {
            get { return _editorItemProperties.GetValue(this, "EditorLeft"); }
            set { _editorItemProperties.SetValue(this, value, "EditorLeft"); RaisePropertyChanged("EditorLeft"); }
        }

        /// <summary>
        /// Also raises EditorWidthWithBezels, so views bound to the bezel-inclusive width re-read
        /// it when the width changes.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorWidth
        {
            get { return _editorItemProperties.GetValue(this, "EditorWidth"); }
            set 
            { 
                _editorItemProperties.SetValue(this, value, "EditorWidth");
                RaisePropertyChanged("EditorWidth");
                RaisePropertyChanged("EditorWidthWithBezels");
            }
        }

        /// <summary>
        /// Also raises EditorHeightWithBezels, so views bound to the bezel-inclusive height re-read
        /// it when the height changes.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorHeight
        {
            get { return _editorItemProperties.GetValue(this, "EditorHeight"); }
            set 
            { 
                _editorItemProperties.SetValue(this, value, "EditorHeight");
                RaisePropertyChanged("EditorHeight");
                RaisePropertyChanged("EditorHeightWithBezels");
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorWidthWithBezels
        {
            get { return _editorItemProperties.GetValue(this, "EditorWidthWithBezels"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int EditorHeightWithBezels
        {
            get { return _editorItemProperties.GetValue(this, "EditorHeightWithBezels"); }
        }

        /// <summary>
        /// Physical units per canvas pixel across the wall; physical = canvas × this. Set from
        /// WallPixelSizeChangedMessage and 0 until set.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public double WallXPixelSize { get; set; }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double WallYPixelSize { get; set; }

        /// <summary>
        /// In Physical mode, the physical size leads. A physical dimension that is zero or below
        /// while the canvas one is positive is computed from the canvas size and flags changed;
        /// otherwise the canvas size is recomputed from the physical one. In Canvas mode, physical
        /// sizes always follow the canvas ones. Any other mode changes no size.
        /// </summary>
        public void UpdateSizeValues(bool updatePosition = true)
        {
            bool changed = false;
            switch (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode)
            {
                case PixelMode.Physical:
                    // Example: CanvasWidth 1920, PhysicalWidth at UNSET_VALUE and WallXPixelSize
                    // 0.5 give PhysicalWidth 960. On a later call, 960 takes the else branch and
                    // gives CanvasWidth 1920 again.
                    if (PhysicalWidth <= 0 && CanvasWidth > 0)
                    {
                        PhysicalWidth = (int) Math.Round(CanvasWidth * WallXPixelSize, 0);
                        changed = true;
                    }
                    else
                        CanvasWidth = (int) Math.Round(PhysicalWidth / WallXPixelSize, 0);

                    if (PhysicalHeight <= 0 && CanvasHeight > 0)
                    {
                        PhysicalHeight = (int) Math.Round(CanvasHeight * WallYPixelSize, 0);
                        changed        = true;
                    }
                    else
                        CanvasHeight = (int) Math.Round(PhysicalHeight / WallYPixelSize, 0);

                    break;
                case PixelMode.Canvas:
                    // Math.Round rounds halves to even, so CanvasWidth 3 at 0.5 gives 1.5, which
                    // rounds to 2, while CanvasWidth 5 gives 2.5, which also rounds to 2.
                    PhysicalWidth  = (int) Math.Round(CanvasWidth * WallXPixelSize, 0);
                    PhysicalHeight = (int) Math.Round(CanvasHeight * WallYPixelSize, 0);
                    break;
            }

            // changed tells UpdatePositionValues to derive the physical centre from the canvas
            // centre too, so a physical size just computed from canvas values gets a centre from
            // the same source.
            if (updatePosition)
                UpdatePositionValues(changed);
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double AspectRatio { get; set; }

        /// <summary>
        /// Height over width, e.g. 1080/1920 = 0.5625. This is double division, so a zero width
        /// gives infinity or NaN rather than throwing.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        // ReSharper disable once UnusedMember.Local
        private double CurrentAspectRatio => (double)PhysicalHeight / PhysicalWidth;

        /// <summary>
        /// Same pattern as UpdateSizeValues, applied to the centre. In Physical mode, the canvas
        /// centre follows the physical one unless recalculation is requested; in Canvas mode, the
        /// physical centre follows the canvas one. Example: CanvasCenterX 960 at WallXPixelSize 0.5
        /// gives PhysicalCenterX 480, and 480 converts back to 960.
        /// </summary>
        private void UpdatePositionValues(bool recalculatePhysicalPostions=false)
        {
            switch (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode)
            {
                case PixelMode.Physical:
                    if (recalculatePhysicalPostions)
                    {
                        PhysicalCenterX = (int) Math.Round(CanvasCenterX * WallXPixelSize, 0);
                        PhysicalCenterY = (int) Math.Round(CanvasCenterY * WallYPixelSize, 0);
                    }
                    else
                    {
                        CanvasCenterX = (int) Math.Round(PhysicalCenterX / WallXPixelSize, 0);
                        CanvasCenterY = (int) Math.Round(PhysicalCenterY / WallYPixelSize, 0);
                    }
                    break;
                case PixelMode.Canvas:
                    PhysicalCenterX = (int) Math.Round(CanvasCenterX * WallXPixelSize, 0);
                    PhysicalCenterY = (int) Math.Round(CanvasCenterY * WallYPixelSize, 0);
                    break;
            }
        }

        /// <summary>
        /// Window bezels always read 0, and these setters discard writes.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelLeft
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelTop
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelRight
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int BezelBottom
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int SnapDistance { get { return _editorItemProperties.GetValue(this, "SnapDistance"); } }

        /// <summary>
        /// Reads Split when AccountForBezel is Yes and Obscure for any other value. Setting Split
        /// stores Yes, and any other option stores No.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public BezelOption BezelOption
        {
            get
            {
                return AccountForBezel != AccountForBezel.Yes ? BezelOption.Obscure : BezelOption.Split;
            }
            set
            {
                if (value == BezelOption.Split)
                    AccountForBezel = AccountForBezel.Yes;
                else
                    AccountForBezel = AccountForBezel.No;
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double XPixelSize
        {
            get { return 0; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double YPixelSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Same KeyFrameOrder numbers as the canvas centre values above.
        /// </summary>
        [KeyFrameOrder(30)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int PhysicalCenterX
        {
            get { return (int)GetValue("PhysicalCenterX"); }
            set { SetValue(value, "PhysicalCenterX"); }
        }

        [KeyFrameOrder(40)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int PhysicalCenterY
        {
            get { return (int)GetValue("PhysicalCenterY"); }
            set { SetValue(value, "PhysicalCenterY"); }
        }

        [KeyFrameOrder(10)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int PhysicalWidth
        {
            get { return (int)GetValue("PhysicalWidth"); }
            set { SetValue(value, "PhysicalWidth"); }
        }

        [KeyFrameOrder(20)]
        [KeyFrameType(KeyFrameType.Linear)]
        public virtual int PhysicalHeight
        {
            get { return (int)GetValue("PhysicalHeight"); }
            set { SetValue(value, "PhysicalHeight"); }
        }

        /// <summary>
        /// Physical and canvas rotation both read and write the single stored RotateDeg, so setting
        /// either one changes the other.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalRotation
        {
            get { return RotateDeg; }
            set { RotateDeg = value; }
        }

        /// <summary>
        /// Physical width and height of the window's on-screen footprint once it is rotated, e.g. a
        /// 100x50 window at 90 degrees takes 50x100.
        /// </summary>
        public int GetRotatedWidth() => (int)Math.Round(RotatedBounds().Width);

        public int GetRotatedHeight() => (int)Math.Round(RotatedBounds().Height);

        /// <summary>
        /// Builds a rectangle at the origin from the physical size and rotation and takes its
        /// bounding box. Only width and height are used, so the origin does not matter.
        /// </summary>
        private PortableRect RotatedBounds() => new TransformableRect(0, 0, PhysicalWidth, PhysicalHeight, PhysicalRotation).BoundingBox;

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalPixelWidth
        {
            get { return (int)GetValue("PhysicalPixelWidth"); }
            set { SetValue(value, "PhysicalPixelWidth"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalPixelHeight
        {
            get { return (int)GetValue("PhysicalPixelHeight"); }
            set { SetValue(value, "PhysicalPixelHeight"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalBezelTop
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalBezelBottom
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalBezelLeft
        {
            get { return 0; }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int PhysicalBezelRight
        {
            get { return 0; }
            set { }
        }

        public LabelEnabled LabelEnabled
        {
            get { return (LabelEnabled)GetValue("LabelEnabled"); }
            set { SetValue(value, "LabelEnabled"); }
        }

        [PropertyTypeConverter(typeof(LabelFormatEnumToIntTypeConverter))]
        public LabelFormat LabelFormat
        {
            get { return (LabelFormat)GetValue("LabelFormat"); }
            set { SetValue(value, "LabelFormat"); }
        }

        /// <summary>
        /// Returns a new array on every read. It is virtual, so a derived window can offer a
        /// different list; the default includes CustomText, the constructor's default format.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual LabelFormat[] SupportedLabelFormats
        {
            get
            {
                return new[]
                       {
                           Model.LabelFormat.WindowAlias,
                           Model.LabelFormat.CustomText,
                           Model.LabelFormat.SourceAlias,
                           Model.LabelFormat.WindowAliasSourceAlias,
                           Model.LabelFormat.CustomTextSourceAlias,
                           Model.LabelFormat.SourceAliasWindowAlias,
                           Model.LabelFormat.SourceAliasCustomText
                       };
            }
        }

        public virtual int LabelPosition
        {
            get { return (int)GetValue("LabelPosition"); }
            set { SetValue(value, "LabelPosition"); }
        }

        public virtual int LabelXOffset
        {
            get { return (int)GetValue("LabelXOffset"); }
            set { SetValue(value, "LabelXOffset"); }
        }

        public virtual int LabelYOffset
        {
            get { return (int)GetValue("LabelYOffset"); }
            set { SetValue(value, "LabelYOffset"); }
        }

        public virtual int LabelTextSize
        {
            get { return (int)GetValue("LabelTextSize"); }
            set { SetValue(value, "LabelTextSize"); }
        }

        public string LabelText
        {
            get { return (string)GetValue("LabelText"); }
            set { SetValue(value, "LabelText"); }
        }

        public LabelColoursInvert LabelInverse
        {
            get { return (LabelColoursInvert)GetValue("LabelInverse"); }
            set { SetValue(value, "LabelInverse"); }
        }

        /// <summary>
        /// Unlike the other label values, the written number is passed through MakeEven before it
        /// is stored.
        /// </summary>
        public int
            LabelBorderWidth
        {
            get { return (int)GetValue("LabelBorderWidth"); }
            set { SetValue(value.MakeEven(), "LabelBorderWidth"); }
        }

        [PropertyTypeConverter(typeof(PortableColorStringTypeConverter))]
        public PortableColor LabelBorderRGB
        {
            get { return (PortableColor)GetValue("LabelBorderRGB"); }
            set { SetValue(value, "LabelBorderRGB"); }
        }

        /// <summary>
        /// These Canvas-named aliases sit over CanXCentre, CanYCentre, CanWidth and CanHeight, so
        /// the conversion code and the keyframed values share one store.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasCenterX
        {
            get { return CanXCentre; }
            set { CanXCentre = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasCenterY
        {
            get { return CanYCentre; }
            set { CanYCentre = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasWidth
        {
            get { return CanWidth; }
            set { CanWidth = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasHeight
        {
            get { return CanHeight; }
            set { CanHeight = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public int CanvasRotation
        {
            get { return RotateDeg; }
            set { RotateDeg = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double CanvasXPixelsPerMicron
        {
            get { return _canvasXPixelsPerMicron; }
            set { _canvasXPixelsPerMicron = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public double CanvasYPixelsPerMicron
        {
            get { return _canvasYPixelsPerMicron; }
            set { _canvasYPixelsPerMicron = value; }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public PortablePoint InitialDropPoint { get; set; }

        /// <summary>
        /// A null other returns 1, so it ranks below every window. Equal Zorder returns 0, which
        /// leaves such windows in no fixed order under an unstable sort.
        /// </summary>
        public int CompareTo(Window other)
        {
            if (other == null)
                return 1;

            return Zorder.CompareTo(other.Zorder);
        }
        
        /// <summary>
        /// Appends WDPQ, the canvas and the input in brackets after the base text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} [{1}, {2}, {3}]", base.ToString(), WDPQ, Canvas, Input);
        }

        /// <summary>
        /// Static fields are initialised before any instance constructor runs, so the constructor
        /// sees this value even though it is declared later.
        /// </summary>
        private static readonly int UNSET_VALUE = -9876543;       

        /// <summary>
        /// After the base class restores stored values, adds to FollowedByOutputs each audio output
        /// whose AudioFollowWindow equals Number. parameters[0] must be the CORIOmaster; anything
        /// else makes "as" yield null, and the step is skipped. An empty parameters array throws.
        /// Number and FollowedByOutputs must already be set, e.g. by Create.
        /// </summary>
        public override void OnDeserialised(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialised(node, manager, parameters);

            var config = parameters[0] as CORIOmaster;         
            config?.AllAudioOutputs.Where(o => o.AudioFollowWindow == Number)
                    .ForEach(o => FollowedByOutputs.Add(o));
        }
    }
}
