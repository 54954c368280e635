#if NETFX_CORE
extern alias AsyncEnumerable;
using AsyncEnumerable::System.Collections.Generic;
#else
using System.Collections.Generic;
#endif
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Audio;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.EdgeBlend;
using ObsaLix.Core.ViewModels.Equipment;
using ObsaLix.Core.ViewModels.TimelineEditor;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Model = ObsaLix.Core.Model;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;

namespace ObsaLix.Core.ViewModels
{
    public class VideoWallViewModel : BasePageViewModel
    {
        #region Private-Variables

        private const double MAX_ZOOM = 1;
        private const double MIN_ZOOM = 0.004;
        private const double ZOOM_STEP = 0.7;

        private MvxSubscriptionToken _editorItemListChangedMessageToken;
        private MvxSubscriptionToken _editorItemSelectionChangedMessageToken;
        private MvxSubscriptionToken _editorItemPositionChangedMessageToken;
        private MvxSubscriptionToken _zoomChangedMessageToken;
        private MvxSubscriptionToken _editorItemSizeChangeCompletedMessageToken;
        private MvxSubscriptionToken _editorItemRotationChangedMessageToken;
        private MvxSubscriptionToken _editorItemVisibleChangedMessageToken;
        private MvxSubscriptionToken _editorItemLockedChangedMessageToken;
        private MvxSubscriptionToken _propertyChangedMessageToken;
        private MvxSubscriptionToken _editorItemEdgeBlendMovementChangedMessageToken;
        private MvxSubscriptionToken _wallKeyHandlerMessageToken;
        private MvxSubscriptionToken _editorItemDoubleClickMessageToken;
        private MvxSubscriptionToken _editorItemCutToBlackChangedMessageToken;

        //Snap Position;
        private bool _isXSnapped;
        private bool _isYSnapped;
        private double _xSnapPos;
        private double _ySnapPos;

        private double _zoom;

        private bool _isEdgeBlendModeEnabled;

        private ChangeExecutionMode? _currentChangeExecutionMode;
        private List<EdgeBlendSetupViewModel> _intitalOverLapAreas;

        private bool _isItemSnapEnabled;
        private bool showNewDisplay;
        private bool showNewSource;
        private bool _isInPreviewMode;
        private string _displayUnit;

        private bool _isAssigningEquipmentToNewWindow;
        private double _wallXPixelSize;
        private double _wallYPixelSize;

        private ObservableCollection<EditorItem> _selectedItems = new ObservableCollection<EditorItem>();
        private ObservableViewModelCollection<EditorItem, Model.VideoOutputConnector> _displays;
        private ObservableViewModelCollection<EditorItem, Model.Window> _sources;
        private double _movementIncrement;
        private bool _showTimelineEditor;
        private int _previousRightPaneSelectedTabIndex;
        public int _rightPaneSelectedTabIndex;
        private double _usedBandwithValue;
        private double _usedBandwithPercantage;
        #endregion
        public StoryboardTimelineEditorViewModel StoryboardTimelineEditorViewModel { get; set; }
        public CanvasAudioPropertiesViewModel CanvasAudioPropertiesViewModel { get; set; }
        public EdgeBlendPropertiesViewModel EdgeBlendPropertiesViewModel { get; set; }
        public AudioPropertiesViewModel AudioPropertiesViewModel { get; set; }

        #region Creation
        public void Create(int videoWallIndex)
        {
            this.VideoWallIndex = videoWallIndex;
        }
        public int VideoWallIndex { get; set; }

        public Model.Layout WallLayout { get; set; }
        public Model.Canvas WallCanvas { get; set; }

        public CORIOmaster Configuration { get; set; }
        #endregion
        #region Lifecycle

        public IEnumerable<EditorItem> AllVisibleUnlockedItems { get; private set; }

        public override void Start()
        {
            Configuration = ConfigurationService.Configuration;
            using (new Devices.SuspendImmediateMode(DeviceManagerService.DeviceContext.Device))
            using (new Devices.SuspendUndoCapturing(Configuration))
            {
                this.WallLayout = Configuration.Layouts[VideoWallIndex];
                this.WallCanvas = Configuration.Canvases[VideoWallIndex];
                this.Displays = new ObservableViewModelCollection<EditorItem, Model.VideoOutputConnector>
                (this.WallLayout.OutputList, m =>
                {
                    var item = ObjectCreator
                               .CreateAndStart<EditorItem>(new { model = m });
                    item.SetInitialPosition(_wallXPixelSize, _wallYPixelSize);
                    return item;
                });

                this.Sources = new ObservableViewModelCollection<EditorItem, Model.Window>
                (this.WallCanvas.WindowList, m =>
                {
                    var item = ObjectCreator
                               .CreateAndStart<EditorItem>(new { model = m });
                    item.SetInitialPosition(_wallXPixelSize, _wallYPixelSize);
                    UpdateWallPixelSize(true);
                    return item;
                });
                this.WallCanvas.WindowList.Sort(w => w.Zorder);

                this.Zoom = 0.498;
                this.UpdateWallPixelSize();
                this.SetDisplayUnit();
                this.DeduceCanvasCutToBlack();
                this.CanvasAudioPropertiesViewModel = ObjectCreator.CreateAndStart<CanvasAudioPropertiesViewModel>(new { canvas = WallCanvas });
                this.EdgeBlendPropertiesViewModel = ObjectCreator.CreateAndStart<EdgeBlendPropertiesViewModel>();
                this.AudioPropertiesViewModel = ObjectCreator.CreateAndStart<AudioPropertiesViewModel>();

                if (Application.ApplicationSettings.EditorDisplayUnits == DisplayUnits.CanvasPoints)
                {
                    this.EditorPixelMode = PixelMode.Canvas;
                }
                else
                {
                    this.EditorPixelMode = PixelMode.Physical;
                }

                this.CalculateVideoWallBandwidth();

                this.Sources.CollectionChanged += Sources_CollectionChanged;
                this.Displays.CollectionChanged += Displays_CollectionChanged;
                this.UpdateAllVisibleAndUnlockedItems();

                //Register device for device change
                DeviceManagerService.DeviceContext.Device.PropertyChanged += Device_PropertyChanged;
                this.IsItemSnapEnabled = true;
            }
        }

        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender != Configuration)
            {
                return;
            }
            switch (e.PropertyName)
            {
                case "ChangeExecutionMode":
                    RaisePropertyChanged(() => IsInImmediateMode);
                    break;
                default:
                    break;
            }

        }

        private void Sources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CalculateVideoWallBandwidth();
            UpdateAllVisibleAndUnlockedItems();
        }

        private void Displays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAllVisibleAndUnlockedItems();
        }

        private void DeviceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseAllPropertiesChanged();
        }

        #region Cut to Black
        [MvxCommand(Name = "CutToBlack")]
        public void ToggleCutToBlack()
        {
            UsageReporting.ReportUsage("WallEditor_CutToBlack",
                WallCanvas.Number.ToString() + " " + WallCanvas.CutToBlack.ToString());
            var originalState = WallCanvas.CutToBlack == Model.CutToBlack.On;
            var currentIntent = !originalState;
            this.SetCutToBlack(currentIntent);
        }

        public void SetCutToBlack(bool isCutToBlack)
        {
            foreach (var outputConnector in WallLayout.OutputList)
            {
                outputConnector.CutToBlack = isCutToBlack ? Model.CutToBlack.On : Model.CutToBlack.Off;
            }
            WallCanvas.AudioMute = isCutToBlack ? Model.AudioMute.On : Model.AudioMute.Off;
            WallCanvas.CutToBlack = isCutToBlack ? Model.CutToBlack.On : Model.CutToBlack.Off;
        }

        private void DeduceCanvasCutToBlack()
        {
            if (WallLayout.OutputList.Count > 0)
            {
                var value = WallLayout.OutputList.All(o => o.CutToBlack == Model.CutToBlack.On);
                WallCanvas.CutToBlack = value ? Model.CutToBlack.On : Model.CutToBlack.Off;
            }
        }

        private void OnEditorItemCutToBlackChanged(EditorItemCutToBlackChangedMessage obj)
        {
            DeduceCanvasCutToBlack();
        }
        #endregion

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();
            DeviceManagerService.DeviceContext.Device.PropertyChanged -= Device_PropertyChanged;
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
            this.Sources.CollectionChanged -= Sources_CollectionChanged;
            this.Displays.CollectionChanged -= Displays_CollectionChanged;
            this.CanvasAudioPropertiesViewModel.Dispose();
            this.EdgeBlendPropertiesViewModel.Dispose();
            this.AudioPropertiesViewModel.Dispose();
            this.StoryboardTimelineEditorViewModel?.Dispose();
            this.CanvasAudioPropertiesViewModel = null;
            this.EdgeBlendPropertiesViewModel = null;
            this.AudioPropertiesViewModel = null;
            this.Displays.Dispose();
            this.Sources.Dispose();
            this.OverlapAreas.Clear();
            this.RaiseAllPropertiesChanged();
            this.Displays = null;
            this.Sources = null;
            this.OverlapAreas = null;
        }

        protected override void OnNavigatingFrom()
        {

            this.DeviceManagerService.StopPollingSlotsAsync();
            this.DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
            EdgeBlendPropertiesViewModel?.NavigatingFrom();
            Messenger.Unsubscribe<EditorItemListChangedMessage>(_editorItemListChangedMessageToken);
            Messenger.Unsubscribe<EditorItemSelectionChangedMessage>(_editorItemSelectionChangedMessageToken);
            Messenger.Unsubscribe<EditorItemPositionChangedMessage>(_editorItemPositionChangedMessageToken);
            Messenger.Unsubscribe<ZoomChangedMessage>(_zoomChangedMessageToken);
            Messenger.Unsubscribe<EditorItemSizeChangeCompletedMessage>(_editorItemSizeChangeCompletedMessageToken);
            Messenger.Unsubscribe<EditorItemRotationChangedMessage>(_editorItemRotationChangedMessageToken);
            Messenger.Unsubscribe<EditorItemVisibleChangedMessage>(_editorItemVisibleChangedMessageToken);
            Messenger.Unsubscribe<EditorItemLockedChangedMessage>(_editorItemLockedChangedMessageToken);
            Messenger.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
            Messenger.Unsubscribe<EditorItemEdgeBlendChangedMessage>(_editorItemEdgeBlendMovementChangedMessageToken);
            Messenger.Unsubscribe<WallKeyboardHandlerMessage>(_wallKeyHandlerMessageToken);
            Messenger.Unsubscribe<EditorItemDoubleClickMessage>(_editorItemDoubleClickMessageToken);
            Messenger.Unsubscribe<EditorItemCutToBlackChangedMessage>(_editorItemCutToBlackChangedMessageToken);
            ClearSelectedItems();
            this.RecordingEnabled = false;
            this.DisableEdgeBlendModeAsync();
            this.IsInPreviewMode = false;
        }

        protected override void OnNavigatingTo()
        {
            this.DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;
            _editorItemListChangedMessageToken = Messenger.SubscribeOnMainThread<EditorItemListChangedMessage>(DoDeleteEditorItem);
            _editorItemSelectionChangedMessageToken = Messenger.Subscribe<EditorItemSelectionChangedMessage>(UpdateSelectedItems);
            _editorItemPositionChangedMessageToken = Messenger.SubscribeOnMainThread<EditorItemPositionChangedMessage>(UpdateSelectedItemsPosition);
            _zoomChangedMessageToken = Messenger.SubscribeOnMainThread<ZoomChangedMessage>(ZoomChanged);
            _editorItemSizeChangeCompletedMessageToken = Messenger.Subscribe<EditorItemSizeChangeCompletedMessage>(OnEditorItemSizeChangeCompleted);
            _editorItemRotationChangedMessageToken = Messenger.Subscribe<EditorItemRotationChangedMessage>(OnEditorItemRotationChanged);
            _editorItemVisibleChangedMessageToken = Messenger.Subscribe<EditorItemVisibleChangedMessage>(RefreshVisibleAllState);
            _editorItemLockedChangedMessageToken = Messenger.Subscribe<EditorItemLockedChangedMessage>(RefreshLockedAllState);
            _propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
            _editorItemEdgeBlendMovementChangedMessageToken = Messenger.SubscribeOnMainThread<EditorItemEdgeBlendChangedMessage>(OnEditorItemEdgeBlendMovementChanged);
            _wallKeyHandlerMessageToken = Messenger.Subscribe<WallKeyboardHandlerMessage>(OnWallKeyHandlerMessage);
            _editorItemDoubleClickMessageToken = Messenger.Subscribe<EditorItemDoubleClickMessage>(OnEditorItemDoubleClick);
            _editorItemCutToBlackChangedMessageToken = Messenger.Subscribe<EditorItemCutToBlackChangedMessage>(OnEditorItemCutToBlackChanged);
            this.ZoomChanged(new ZoomChangedMessage(this, ZoomAction.SetZoomToFit));

            if (_rightPaneSelectedTabIndex == 1)
            {
                DeviceManagerService.StartPollingSlotsAsync();
            }

            RaiseAllPropertiesChanged();

        }

        private async void UpdateSelectedItemsPosition(EditorItemPositionChangedMessage obj)
        {
            switch (obj.Action)
            {
                case PositionChangedAction.Update:
                    foreach (var item in this.SelectedItems)
                    {


                        var posXDelta = item.InitialPositionX - obj.InitialPosX;
                        var posYDelta = item.InitialPositionY - obj.InitialPosY;

                        var newPosX = WallPixelHelper.WallPixelsToMicrons(obj.CurrentPosX + posXDelta);
                        var newPosY = WallPixelHelper.WallPixelsToMicrons(obj.CurrentPosY + posYDelta);

                        if (!_isItemSnapEnabled || SelectedItems.Count > 1 || AllVisibleUnlockedItems.Count() == 1)
                        {
                            item.SetSize(newPosX, newPosY, item.Width, item.Height);
                        }
                        else
                        {
                            var snap = this.SnapManagerService.GetSnapDelta(this.AllVisibleUnlockedItems, item, false);

                            var snapYDelta = snap.YDelta;
                            var snapXDelta = snap.XDelta;

                            var xSnapDelta = Math.Abs(obj.CurrentPosX - _xSnapPos);
                            var ySnapDelta = Math.Abs(obj.CurrentPosY - _ySnapPos);

                            if (!_isXSnapped && Math.Abs(snapXDelta) < item.SnapDistance)
                            {
                                _xSnapPos = obj.CurrentPosX;
                                _isXSnapped = true;
                                item.SetSize(snap.NewLeft, item.Top, item.Width, item.Height);
                                break;
                            }
                            else if (!_isYSnapped && Math.Abs(snapYDelta) < item.SnapDistance)
                            {
                                _ySnapPos = obj.CurrentPosY;
                                _isYSnapped = true;
                                item.SetSize(item.Left, snap.NewTop, item.Width, item.Height);
                                break;
                            }

                            if (_isXSnapped && xSnapDelta > WallPixelHelper.MicronsToWallPixels(item.SnapDistance))
                            {
                                _isXSnapped = false;
                            }
                            else if (_isYSnapped && ySnapDelta > WallPixelHelper.MicronsToWallPixels(item.SnapDistance))
                            {
                                _isYSnapped = false;
                            }

                            if (_isXSnapped && _isYSnapped)
                            {
                                item.SetSize(item.Left, item.Top, item.Width, item.Height);
                            }
                            else if (_isXSnapped)
                            {
                                item.SetSize(item.Left, newPosY, item.Width, item.Height);
                            }
                            else if (_isYSnapped)
                            {
                                item.SetSize(newPosX, item.Top, item.Width, item.Height);
                            }
                            else if (!(_isXSnapped) && !(_isYSnapped))
                            {
                                item.SetSize(newPosX, newPosY, item.Width, item.Height);
                            }
                        }
                    }
                    break;

                case PositionChangedAction.RecordInitial:
                    Configuration.BeginBatchUpdates();
                    foreach (var item in this.SelectedItems)
                    {
                        item.SnapToGrid(new Model.PortableRect(0, 0, _wallXPixelSize / 100, _wallYPixelSize / 100));
                        item.RecordInitialPosition();
                    }
                    StartEdgeBlendItemMove();
                    break;

                case PositionChangedAction.RecordInitialAllItems:
                    foreach (var item in this.Displays.Concat(this.Sources))
                    {
                        item.RecordInitialPosition();
                    }
                    break;

                case PositionChangedAction.Completed:
                    foreach (var item in this.SelectedItems)
                    {
                        item.SnapToGrid(new Model.PortableRect(0, 0, _wallXPixelSize / 100, _wallYPixelSize / 100));
                        item.RecordInitialPosition();
                    }
                    CompleteEdgeBlendItemMove();
                    this.Configuration.EndBatchUpdates();
                    break;
            }
        }

        private void OnEditorItemSizeChangeCompleted(EditorItemSizeChangeCompletedMessage obj)
        {
            UpdateWallPixelSize();
            if((obj.Sender as EditorItem).Item is Model.Window)
            {
                this.CalculateVideoWallBandwidth();
            }
            RaisePropertyChanged(() => this.WidthWithBezels);
            RaisePropertyChanged(() => this.HeightWithBezels);
            RaisePropertyChanged(() => this.TopLeftX);
            RaisePropertyChanged(() => this.TopLeftY);
        }

        private void OnEditorItemRotationChanged(EditorItemRotationChangedMessage obj)
        {
            this.RaisePropertyChanged(() => this.ItemRotation);
        }

        private void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            var propertyName = obj.PropertyName.ToUpperInvariant();
            
            switch (propertyName)
            {
                case "ROTATEDEG":
                    RaisePropertyChanged(() => this.ItemRotation);
                    RefreshEdgeBlendOverlapAreas(obj.Sender as Model.IPlaceableItem);
                    break;

                case "ROTATEOUTDEG":
                    RefreshEdgeBlendOverlapAreas(obj.Sender as Model.IPlaceableItem);
                    break;
                case "DISPLAYTYPE":
                    RefreshEdgeBlendOverlapAreas(obj.Sender as Model.IPlaceableItem);
                    break;

                case "PHYSICALBEZELLEFT":
                case "PHYSICALCENTERX":
                    RaisePropertyChanged(() => this.TopLeftX);
                    RefreshEdgeBlendOverlapValues(obj.Sender as Model.IPlaceableItem);
                    break;

                case "PHYSICALBEZELTOP":
                case "PHYSICALCENTERY":
                    RaisePropertyChanged(() => this.TopLeftY);
                    RefreshEdgeBlendOverlapValues(obj.Sender as Model.IPlaceableItem);
                    break;


                case "PHYSICALWIDTH":
                    RaisePropertyChanged(() => this.WidthWithBezels);
                    RefreshEdgeBlendOverlapValues(obj.Sender as Model.IPlaceableItem);
                    break;

                case "PHYSICALHEIGHT":
                    RaisePropertyChanged(() => this.HeightWithBezels);
                    RefreshEdgeBlendOverlapValues(obj.Sender as Model.IPlaceableItem);
                    break;

                case "WDPQ":
                    this.CalculateVideoWallBandwidth();
                    break;
                case "EQUIPMENT":
                    if (obj.Sender is Model.VideoInputConnector && !this._isAssigningEquipmentToNewWindow)
                    {
                        this.CalculateVideoWallBandwidth();
                    }
                    break;
                case "SET_RESOLUTION":
                    if (obj.Sender is Model.VideoInputConnector && !this._isAssigningEquipmentToNewWindow)
                    {
                        this.CalculateVideoWallBandwidth();
                    }
                    break;

                case "INPUT":
                    RefreshSelectedItems();
                    break;
            }
        }

        private void OnEditorItemEdgeBlendMovementChanged(EditorItemEdgeBlendChangedMessage obj)
        {
            switch (obj.Status)
            {
                case EdgeBlendChangedStatus.MoveStarted:
                    StartEdgeBlendItemMove();
                    break;
                case EdgeBlendChangedStatus.MoveCompleted:
                    CompleteEdgeBlendItemMove();
                    break;
                case EdgeBlendChangedStatus.Reset:
                    StartEdgeBlendItemMove();
                    RefreshEdgeBlendOverlapAreas();
                    CompleteEdgeBlendItemMove();
                    break;
            }
        }

        private void OnWallKeyHandlerMessage(WallKeyboardHandlerMessage obj)
        {
            var moveQuantity = obj.Value == null ? 1 : (int)obj.Value;
            var itemsToDelete = new List<EditorItem>();

            foreach (var selectedItem in this.SelectedItems)
            {
                switch (obj.WallKeyHandler)
                {
                    case WallKeyHandler.Left:
                    case WallKeyHandler.Right:
                        selectedItem.SetLeft(selectedItem.Left - (moveQuantity * (int)selectedItem.MovementIncrement), true);
                        break;
                    case WallKeyHandler.Up:
                    case WallKeyHandler.Down:
                        selectedItem.SetTop(selectedItem.Top + (moveQuantity * (int)selectedItem.MovementIncrement), true);
                        break;
                    case WallKeyHandler.Delete:
                        itemsToDelete.Add(selectedItem);
                        break;
                    default:
                        break;
                }


            }
            foreach (var item in itemsToDelete)
            {
                DoDeleteEditorItem(new EditorItemListChangedMessage(item, true));
            }
        }


        private void OnEditorItemDoubleClick(EditorItemDoubleClickMessage obj)
        {
            this.RightPaneSelectedTabIndex = 1;
        }

        #endregion

        #region Canvas Editor Display

        #region Zoom
        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {

                var val = value;
                if (val < MIN_ZOOM)
                {
                    val = MIN_ZOOM;
                }
                else if (val > MAX_ZOOM)
                {
                    val = MAX_ZOOM;
                }

                _zoom = val;                
                this.RaisePropertyChanged(() => Zoom);

            }
        }

        private void ZoomChanged(ZoomChangedMessage obj)
        {
            switch (obj.Action)
            {
                case ZoomAction.ZoomIn:
                    this.ZoomIn();
                    break;
                case ZoomAction.ZoomOut:
                    this.ZoomOut();
                    break;
                case ZoomAction.ZoomToValue:
                    this.Zoom = obj.ZoomToValue.Value;
                    break;
                case ZoomAction.SetZoomToFit:
                    this.ZoomToFit(null);
                    break;
            }
        }

        [MvxCommand(Name = "ZoomIn")]
        public void ZoomIn()
        {
            this.Zoom /= ZOOM_STEP;
            this.UsageReporting.ReportUsage("VideoWall_ZoomIn", String.Format("{0} {1}", this.WallCanvas.Number, this.Zoom));
        }

        [MvxCommand(Name = "ZoomOut")]
        public void ZoomOut()
        {
            this.Zoom *= ZOOM_STEP;
            this.UsageReporting.ReportUsage("VideoWall_ZoomOut", String.Format("{0} {1}", this.WallCanvas.Number, this.Zoom));
        }

        [MvxCommand(Name = "ZoomToFit")]
        public void ZoomToFit(object param)
        {
            var top = Double.MaxValue;
            var left = Double.MaxValue;
            var bottom = Double.MinValue;
            var right = Double.MinValue;
            foreach (var item in Displays.Concat(Sources).ToList())
            {
                var bounds = item.GetBoundingBox(false);
                if (bounds.Top < top)
                    top = bounds.Top;
                if (bounds.Left < left)
                    left = bounds.Left;
                if (bounds.Bottom > bottom)
                    bottom = bounds.Bottom;
                if (bounds.Right > right)
                    right = bounds.Right;
            }
            var width = right - left;
            var height = bottom - top;
            if (width <= 0 || height <= 0)
            {
                width = WallPixelHelper.WallPixelsToMicrons(10000);
                height = WallPixelHelper.WallPixelsToMicrons(10000);
                left = -(width / 2);
                top = -(height / 2);
            }
            // move working area to center of zoomed area
            Messenger?.Publish(new ZoomToFitChangedMessage(this, (int)top, (int)left, (int)width, (int)height));
            this.UsageReporting.ReportUsage("VideoWall_ZoomToFit", String.Format("{0} {1} {2} {3} {4}", this.WallCanvas.Number, top, left, width, height));
        }
        #endregion

        #region Toggling Visible and Lock States

        public bool AllSourcesVisible
        {
            get
            {
                return Sources.All(item => item.Visible);
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_AllSourcesVisible", String.Format("{0} {1}", this.WallCanvas.Number, value));
                SetEditorItemAllVisibleState(value, Sources);
                this.RaisePropertyChanged(() => AllSourcesVisible);
            }
        }


        public bool AllDisplaysVisible
        {
            get
            {
                return Displays.All(item => item.Visible);
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_AllDisplaysVisible", String.Format("{0} {1}", this.WallCanvas.Number, value));
                SetEditorItemAllVisibleState(value, Displays);
                this.RaisePropertyChanged(() => AllDisplaysVisible);
            }
        }


        public bool AllSourcesLocked
        {
            get
            {

                return Sources.All(item => item.Locked);
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_AllSourcesLocked", String.Format("{0} {1}", this.WallCanvas.Number, value));
                SetEditorItemAllLockedState(value, Sources);
                this.RaisePropertyChanged(() => AllSourcesLocked);
            }
        }


        public bool AllDisplaysLocked
        {
            get
            {
                return Displays.All(item => item.Locked);
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_AllDisplaysLocked", String.Format("{0} {1}", this.WallCanvas.Number, value));
                SetEditorItemAllLockedState(value, Displays);
                this.RaisePropertyChanged(() => AllDisplaysLocked);
            }
        }

        private void SetEditorItemAllVisibleState(bool value, IEnumerable<EditorItem> eiCollection)
        {
            foreach (var item in eiCollection)
            {
                item.Visible = value;
            }
        }

        private void SetEditorItemAllLockedState(bool value, IEnumerable<EditorItem> eiCollection)
        {
            foreach (var item in eiCollection)
            {
                item.Locked = value;
            }
        }

        private void RefreshVisibleAllState(EditorItemVisibleChangedMessage obj)
        {
            if (obj.Sender is EditorItem)
            {
                var ei = obj.Sender as EditorItem;
                if (ei.Item is Model.VideoOutputConnector)
                {
                    this.RaisePropertyChanged(() => AllDisplaysVisible);
                }
                else if (ei.Item is Model.Window)
                {
                    this.RaisePropertyChanged(() => AllSourcesVisible);
                }
            }
            this.UpdateAllVisibleAndUnlockedItems();
        }

        private void RefreshLockedAllState(EditorItemLockedChangedMessage obj)
        {

            if (obj.Sender is EditorItem)
            {
                var ei = obj.Sender as EditorItem;
                if (ei.Item is Model.VideoOutputConnector)
                {
                    this.RaisePropertyChanged(() => AllDisplaysLocked);
                }
                else if (ei.Item is Model.Window)
                {
                    this.RaisePropertyChanged(() => AllSourcesLocked);
                }
            }
            this.UpdateAllVisibleAndUnlockedItems();
        }

        private void UpdateAllVisibleAndUnlockedItems()
        {
            this.AllVisibleUnlockedItems =
           this.Displays.Where(d => d.Visible && !d.Locked)
               .Concat(this.Sources.Where(s => s.Visible && !s.Locked));

        }
        #endregion

        #region Align and Distribute
        public bool IsAlignAndDistributeEnabled
        {
            get
            {
                return this.SelectedItems != null && SelectedItems.Count > 1;
            }
        }

        [MvxCommand(Name = "AlignLeft")]
        public void AlignLeft()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignLeft", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = this.SelectedItems.First().GetBoundingBox(true);

            this.StartEdgeBlendItemMove();
            foreach (var item in this.SelectedItems.Skip(1))
            {
                var itemBoundingBox = item.GetBoundingBox(true);
                var boundaryDiff = (item.LeftNoBezel - (int)itemBoundingBox.Left);
                int newPosX = (int)firstItemBoundingBox.Left + boundaryDiff;
                item.SetLeft(newPosX, false);
            }
            this.CompleteEdgeBlendItemMove();
        }

        [MvxCommand(Name = "AlignCenter")]
        public void AlignCenter()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignCenter", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = this.SelectedItems.First().GetBoundingBox(true);

            this.StartEdgeBlendItemMove();
            foreach (var item in this.SelectedItems.Skip(1))
            {


                int newPosX = ((int)firstItemBoundingBox.Left + (int)firstItemBoundingBox.Width / 2) - item.Width / 2;
                item.SetLeft(newPosX, false);
            }
            this.CompleteEdgeBlendItemMove();
        }

        [MvxCommand(Name = "AlignRight")]
        public void AlignRight()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignRight", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = this.SelectedItems.First().GetBoundingBox(true);

            this.StartEdgeBlendItemMove();
            foreach (var item in this.SelectedItems.Skip(1))
            {
                var itemBoundingBox = item.GetBoundingBox(true);
                var boundaryDiff = (item.LeftNoBezel - (int)itemBoundingBox.Left);

                int newPosX = ((int)firstItemBoundingBox.Left - boundaryDiff) + (int)firstItemBoundingBox.Width - item.Width;
                item.SetLeft(newPosX, false);
            }
            this.CompleteEdgeBlendItemMove();

        }

        [MvxCommand(Name = "AlignTop")]
        public void AlignTop()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignTop", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = SelectedItems.First().GetBoundingBox(true);
            this.StartEdgeBlendItemMove();
            foreach (var item in SelectedItems.Skip(1))
            {
                var itemBoundingBox = item.GetBoundingBox(true);
                var boundaryDiff = (item.TopNoBezel - (int)itemBoundingBox.Top);

                int newPosY = (int)firstItemBoundingBox.Top + boundaryDiff;
                item.SetTop(newPosY, false);
            }
            this.CompleteEdgeBlendItemMove();

        }

        [MvxCommand(Name = "AlignMiddle")]
        public void AlignMiddle()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignMiddle", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = SelectedItems.First().GetBoundingBox(true);
            this.StartEdgeBlendItemMove();
            foreach (var item in SelectedItems.Skip(1))
            {
                int newPosY = (int)(firstItemBoundingBox.Top + (firstItemBoundingBox.Height / 2)) - (item.Height / 2);
                item.SetTop(newPosY, false);
            }
            this.CompleteEdgeBlendItemMove();

        }

        [MvxCommand(Name = "AlignBottom")]
        public void AlignBottom()
        {
            this.UsageReporting.ReportUsage("VideoWall_AlignBottom", String.Format("{0}", this.WallCanvas.Number));
            var firstItemBoundingBox = SelectedItems.First().GetBoundingBox(true);
            this.StartEdgeBlendItemMove();
            foreach (var item in SelectedItems.Skip(1))
            {
                var itemBoundingBox = item.GetBoundingBox(true);
                var boundaryDiff = (item.TopNoBezel - (int)itemBoundingBox.Top);

                int newPosY = (int)(((int)firstItemBoundingBox.Top - boundaryDiff) + firstItemBoundingBox.Height) - item.Height;
                item.SetTop(newPosY, false);
            }
            this.CompleteEdgeBlendItemMove();

        }

        [MvxCommand(Name = "DistributeMiddle")]
        public void DistributeMiddle()
        {
            this.UsageReporting.ReportUsage("VideoWall_DistributeMiddle", String.Format("{0}", this.WallCanvas.Number));
            var minY = SelectedItems.Min(si => si.TopNoBezel + (si.Height / 2));
            var diffY = (SelectedItems.Max(si => si.TopNoBezel + (si.Height / 2)) - minY) / (SelectedItems.Count - 1);
            var sortedSelectedItems = SelectedItems.OrderBy(si => si.TopNoBezel).ToList();
            for (int i = 1; i < sortedSelectedItems.Count() - 1; i++)
            {
                var newPosY = minY + (diffY * i) - (sortedSelectedItems[i].Height / 2);
                sortedSelectedItems[i].SetTop(newPosY, false);
            }

        }

        [MvxCommand(Name = "DistributeCenter")]
        public void DistributeCenter()
        {
            this.UsageReporting.ReportUsage("VideoWall_DistributeCenter", String.Format("{0}", this.WallCanvas.Number));
            var minX = SelectedItems.Min(si => si.LeftNoBezel + (si.Width / 2));
            var diffX = (SelectedItems.Max(si => si.LeftNoBezel + (si.Width / 2)) - minX) / (SelectedItems.Count - 1);
            var sortedSelectedItems = SelectedItems.OrderBy(si => si.LeftNoBezel).ToList();
            for (int i = 1; i < sortedSelectedItems.Count() - 1; i++)
            {
                var newPosX = minX + (diffX * i) - (sortedSelectedItems[i].Width / 2);
                sortedSelectedItems[i].SetLeft(newPosX, false);
            }

        }

        [MvxCommand(Name = "MatchSize")]
        public void MatchSize()
        {
            this.UsageReporting.ReportUsage("VideoWall_MatchSize", String.Format("{0}", this.WallCanvas.Number));
            var firstItem = SelectedItems.First();
            foreach (var item in SelectedItems.Skip(1))
            {
                item.MatchSize(firstItem);
            }
        }

        [MvxCommand(Name = "MoveToCenter")]
        public void MoveToCenter()
        {
            this.UsageReporting.ReportUsage("VideoWall_MoveToCenter", String.Format("{0}", this.WallCanvas.Number));
            foreach (var item in SelectedItems)
            {
                item.SetTopLeft(0 - item.Width / 2, 0 - item.Height / 2, false);
            }
        }
        #endregion

        [MvxCommand(Name = "ToggleProjectorAlignment")]
        public async Task ToggleProjectorAlignmentAsync()
        {
            if (IsEdgeBlendModeEnabled)
            {
                await DisableEdgeBlendModeAsync();
            }
            else
            {
                await EnableEdgeBlendModeAsync();
            }

            UsageReporting.ReportUsage("VideoWall_ShowProjectorAlignment", String.Format("{0} {1}", this.WallCanvas.Number, IsEdgeBlendModeEnabled));
        }

        #endregion
        #region EdgeBlend
        public bool IsEdgeBlendModeEnabled
        {
            get
            {
                return _isEdgeBlendModeEnabled;
            }
            private set
            {
                if (_isEdgeBlendModeEnabled == value)
                {
                    return;
                }
                _isEdgeBlendModeEnabled = value;
                this.RaisePropertyChanged(() => IsEdgeBlendModeEnabled);
            }
        }

        private void StoreChangeExecutionMode()
        {
            _currentChangeExecutionMode = this.DeviceManagerService.DeviceContext.Device.ChangeExecutionMode;
            this.DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Immediate;
            this.RaisePropertyChanged(() => IsInImmediateMode);
        }

        private void RestoreChangeExecutionMode()
        {
            if (_currentChangeExecutionMode != null)
            {
                this.DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = (ChangeExecutionMode)_currentChangeExecutionMode;
                _currentChangeExecutionMode = null;
                this.RaisePropertyChanged(() => IsInImmediateMode);
            }
        }

        private async Task EnableEdgeBlendModeAsync()
        {
            if (IsEdgeBlendModeEnabled)
            {
                return;
            }
            try
            {
                await this.CheckFullSyncRequiredAsync();
                using (new Devices.SuspendUndoCapturing(this.Configuration))
                {
                    this.StoreChangeExecutionMode();
                    this.EnableEdgeBlendControls();
                    this.ShowEdgeBlendOverlapAreas();
                    this.ShowEdgeBlendGridsOnShow();
                    this.EdgeBlendPropertiesViewModel.NavigatingTo();
                    this.RightPaneSelectedTabIndex = 2;
                    this.IsEdgeBlendModeEnabled = true;
                    await this.TakeAsync();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task DisableEdgeBlendModeAsync()
        {
            if (!IsEdgeBlendModeEnabled)
            {
                return;
            }
            try
            {
                await this.CheckFullSyncRequiredAsync();
                using (new Devices.SuspendUndoCapturing(this.Configuration))
                {
                    this.DisableEdgeBlendControls();
                    this.OverlapAreas.Clear();
                    this.RestoreChangeExecutionMode();
                    this.EdgeBlendPropertiesViewModel.NavigatingFrom();
                    this.RightPaneSelectedTabIndex = 0;
                    this.IsEdgeBlendModeEnabled = false;
                    await this.TakeAsync();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void ShowEdgeBlendGridsOnShow()
        {
            foreach (var pair in OverlapAreas)
            {
                pair.EdgeBlendOverlapPair.Output1.ShowEdgeBlendGridLines();
                pair.EdgeBlendOverlapPair.Output2.ShowEdgeBlendGridLines();
            }
        }

        private void IntialiseOverlapValues()
        {
            foreach (var pair in OverlapAreas)
            {
                (pair.EdgeBlendOverlapPair.Output1.Item as Model.VideoOutputConnector).OverlappingSides |= pair.EdgeBlendOverlapPair.Output1OverlapSide;
                (pair.EdgeBlendOverlapPair.Output2.Item as Model.VideoOutputConnector).OverlappingSides |= pair.EdgeBlendOverlapPair.Output2OverlapSide;
            }


            foreach (var p in Displays.Where(d => (d.Item as Model.VideoOutputConnector).IsProjector))
            {
                var output = p.Item as Model.VideoOutputConnector;

                if (!output.OverlappingSides.HasFlag(EdgeBlendPairOverlapSide.Bottom))
                {
                    output.BottomOverlap = 0;
                }

                if (!output.OverlappingSides.HasFlag(EdgeBlendPairOverlapSide.Top))
                {
                    output.TopOverlap = 0;
                }

                if (!output.OverlappingSides.HasFlag(EdgeBlendPairOverlapSide.Left))
                {
                    output.LeftOverlap = 0;
                }

                if (!output.OverlappingSides.HasFlag(EdgeBlendPairOverlapSide.Right))
                {
                    output.RightOverlap = 0;
                }
            }
        }

        [MvxCommand(Name = "ResetAllEdgeBlend")]
        public void ResetAllEdgeBlend()
        {
            this.UsageReporting.ReportUsage("VideoWall_ResetAllEdgeBlend", String.Format("{0}", this.WallCanvas.Number));
            foreach (var d in Displays)
            {
                (d.Item as Model.VideoOutputConnector).ResetEdgeBlend(true);
            }
            this.OnEditorItemEdgeBlendMovementChanged(new EditorItemEdgeBlendChangedMessage(this, EdgeBlendChangedStatus.Reset));
            this.EdgeBlendPropertiesViewModel.RefreshAllPropertyValues();
        }
        #endregion
        #region Batch Tracking

        private async Task CheckFullSyncRequiredAsync()
        {
            if (DeviceManagerService.DeviceContext.Device.Connection.State == ConnectionState.Open &&
                DeviceManagerService.DeviceContext.Device.SynchronizationMode ==
                SynchronizationMode.FullSyncRequired)
            {
                var dialogSettings = new DialogSettings
                {
                    AffirmativeButtonText = "Yes, send configuration now",
                    NegativeButtonText = "No, not yet"
                };

                var result =
                         await InteractionService.ShowMessageDialogAsync("Full Synchronization Required!",
                                                                      "Before we can continue in Immediate Mode we need to\n" +
                                                                      "synchronize the active Configuration with your Device.",
                                                                      MessageDialogOptions.AffirmativeAndNegative,
                                                                      dialogSettings);

                if (result != MessageDialogButtons.Affirmative)
                {
                    throw new OperationCanceledException();
                }
            }
        }

        private async Task TakeAsync()
        {
            try
            {
                using (var dialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                {
                    dialog.Title = "Sending Configuration";
                    dialog.Message = "Please wait while we send\nthe Configuration to your Device";
                    InteractionService.ShowProgressDialog(dialog);
                    await DeviceManagerService.PushAsync();
                }
            }
            catch
            {
                // ignored
            }
        }
        #endregion
        #region Video

        private void EnableEdgeBlendControls()
        {
            foreach (var display in Displays)
            {
                display.IsEdgeBlendModeEnabled = true;
            }
        }

        private void DisableEdgeBlendControls()
        {
            foreach (var display in Displays)
            {
                display.IsEdgeBlendModeEnabled = false;
            }
        }


        private void ShowEdgeBlendOverlapAreas()
        {
            var overlappingItems = new List<EditorItem>();
            foreach (var item in this.Displays)
            {
                var test = this.Displays.Where(d => d != item && d.GetBoundingBox(true).IntersectsWith(item.GetBoundingBox(true))).ToList();

                foreach (var o in test)
                {
                    if (!overlappingItems.Contains(o))
                    {
                        overlappingItems.Add(o);
                    }
                }

            }
            var setups = new List<EdgeBlendSetupViewModel>();
            foreach (var item in overlappingItems)
            {
                var blendSetups =

                    overlappingItems.Where(o =>
                                        {
                                            var output1 = (o.Item as Model.VideoOutputConnector);
                                            var output2 = (item.Item as Model.VideoOutputConnector);
                                            var rotations = new List<int> { 0, 90, 180, 270, 360 };

                                            bool requirements = o != item
                                                                && output1.IsProjector
                                                                && output2.IsProjector;
                                            var isOutput1RotationValid = rotations.Contains(NormalizeRotation(output1.RotateOutDeg));
                                            var isOutput2RotationValid = rotations.Contains(NormalizeRotation(output2.RotateOutDeg));

                                            

                                            return requirements && isOutput1RotationValid && isOutput2RotationValid;
                                        })
                                    .Select(o => new EdgeBlendOverlapPair(o, item, Model.PortableRect.Intersect(o.GetBoundingBox(true), item.GetBoundingBox(true))))
                                    .ToList();

                foreach (var blendSetup in blendSetups)
                {
                    if (!setups.Any(o => o.EdgeBlendOverlapPair.EdgeBlendArea.Equals(blendSetup.EdgeBlendArea)))
                    {
                        if (blendSetup.EdgeBlendArea.Equals(Model.PortableRect.Empty))
                        {
                            continue;
                        }
                        setups.Add(ObjectCreator.Create<EdgeBlendSetupViewModel>(new { overlappingArea = blendSetup }));
                    }
                }
            }


            var removeOverlapsBetweenObjectsAlreadyOnSee = new List<EdgeBlendSetupViewModel>();
            foreach (var o in setups)
            {
                var overlappingSetups = setups
                                        .Where(e =>
                                                e.EdgeBlendOverlapPair.Output1 == o.EdgeBlendOverlapPair.Output1
                                             || e.EdgeBlendOverlapPair.Output2 == o.EdgeBlendOverlapPair.Output1
                                             || e.EdgeBlendOverlapPair.Output1 == o.EdgeBlendOverlapPair.Output2
                                             || e.EdgeBlendOverlapPair.Output2 == o.EdgeBlendOverlapPair.Output2
                                              )
                                        .ToList();
            }
            foreach (var r in removeOverlapsBetweenObjectsAlreadyOnSee)
            {
                setups.Remove(r);
            }

            foreach (var setup in setups)
            {
                this.OverlapAreas.Add(setup);
            }

            IntialiseOverlapValues();
        }

        public void RefreshEdgeBlendOverlapAreas()
        {
            if (IsEdgeBlendModeEnabled)
            {
                this.OverlapAreas.Clear();
                ShowEdgeBlendOverlapAreas();
            }
        }

        public void RefreshEdgeBlendOverlapAreas(Model.IPlaceableItem itemChanged)
        {
            if (itemChanged is Model.VideoOutputConnector)
            {
                RefreshEdgeBlendOverlapAreas();
            }
        }

        public void RefreshEdgeBlendOverlapValues(Model.IPlaceableItem itemChanged)
        {
            this.StartEdgeBlendItemMove();
            RefreshEdgeBlendOverlapAreas(itemChanged);
            this.CompleteEdgeBlendItemMove();
        }

        public void StartEdgeBlendItemMove()
        {
            _intitalOverLapAreas = new List<EdgeBlendSetupViewModel>();
            foreach (var oa in OverlapAreas)
            {
                _intitalOverLapAreas.Add(oa);
            }

        }

        public void CompleteEdgeBlendItemMove()
        {
            if (_intitalOverLapAreas != null)
            {
                foreach (var oa in _intitalOverLapAreas)
                {
                    if (oa.IsEdgeBlendEnabled)
                    {
                        if (oa.HasOverlapChanged)
                        {
                            oa.UpdateOverlapValues();
                        }
                    }
                    else
                    {
                        oa.RemoveBlendFromPair();
                    }

                }
            }
            _intitalOverLapAreas = null;
        }
        #endregion
        #region Others

        [MvxCommand(Name = "TestPatternGlobalToggle")]
        public void TestPatternGlobalToggle()
        {
            this.UsageReporting.ReportUsage("VideoWall_TestPatternGlobalToggle", String.Format("{0}", this.WallCanvas.Number));
            var tpgCode = "Off";
            if (!this.IsTestPatternGlobalEnabled)
            {
                tpgCode = "TPG1";
            }

            foreach (var i in Inputs)
            {
                i.TPG = tpgCode;
            }

            this.RaisePropertyChanged(() => IsTestPatternGlobalEnabled);

        }

        public bool IsTestPatternGlobalEnabled
        {
            get
            {
                return Inputs.All(i => i.TPG.ToUpperInvariant() != "OFF");
            }
        }

        public bool IsItemSnapEnabled
        {
            get { return _isItemSnapEnabled; }
            set
            {
                if (_isItemSnapEnabled != value)
                {
                    this.UsageReporting.ReportUsage("VideoWall_IsItemSnapEnabled", String.Format("{0} {1}", this.WallCanvas.Number, value));
                }
                _isItemSnapEnabled = value;
                this.RaisePropertyChanged(() => IsItemSnapEnabled);
            }
        }

        public bool ShowingNewDisplay
        {
            get
            {
                return showNewDisplay;
            }
            set
            {
                showNewDisplay = value;
                this.RaisePropertyChanged(() => ShowingNewDisplay);
                if (value) this.ShowingNewSource = false;
            }
        }

        public bool ShowingNewSource
        {
            get
            {
                return showNewSource;
            }
            set
            {
                showNewSource = value;
                this.RaisePropertyChanged(() => ShowingNewSource);
                if (value) this.ShowingNewDisplay = false;
            }
        }

        public bool IsInPreviewMode
        {
            get
            {
                return _isInPreviewMode;
            }
            set
            {
                if (_isInPreviewMode == value)
                {
                    return;
                }

                _isInPreviewMode = value;
                this.RaisePropertyChanged(() => IsInPreviewMode);
                this.UpdatePreviewModeState(value);
            }
        }


        private async Task UpdatePreviewModeState(bool value)
        {
            foreach (var item in this.Sources)
            {
                item.PlayVideo = value;
            }
            if (value)
            {
                UpdateSelectedItems(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Clear, null, null));
                await this.DisableEdgeBlendModeAsync();
                ShowingNewDisplay = false;
                ShowingNewSource = false;
            }
        }

        public List<Model.VideoOutputConnector> AvailableOutputs
        {
            get { return Configuration.AvailableOutputsFor(WallLayout).ToList(); }
        }


        public List<Model.VideoInputConnector> Inputs
        {
            get { return Configuration.AllVideoInputs.ToList(); }
        }

        public List<Model.VideoOutputConnector> Outputs
        {
            get { return Configuration.AllVideoOutputs.ToList(); }
        }


        #endregion

        #region Select Align & Distribute

        public void UpdateSelectedItems(EditorItemSelectionChangedMessage obj)
        {
            var messageAction = obj.Action;
            switch (messageAction)
            {
                case SelectionChangedAction.Add:
                    foreach (var item in obj.NewItems)
                    {
                        if (item.CanSelect && !this.SelectedItems.Contains(item))
                        {
                            item.IsSelected = true;
                            this.SelectedItems.Add(item);
                        }
                    }
                    break;
                case SelectionChangedAction.Remove:
                    foreach (var item in obj.OldItems)
                    {
                        item.IsSelected = false;
                        this.SelectedItems.Remove(item);
                    }
                    break;
                case SelectionChangedAction.Clear:
                    this.ClearSelectedItems();
                    break;
                case SelectionChangedAction.Refresh:
                    this.RefreshSelectedItems();
                    break;
            }
            RaisePropertyChanged(() => SelectedItems);
            RaisePropertyChanged(() => SelectedItem);
            RaisePropertyChanged(() => IsAnyItemSelected);
            RaisePropertyChanged(() => IsAnyOutputSelected);
            RaisePropertyChanged(() => SelectedItemsMaintainAspectRatio);
            RaisePropertyChanged(() => IsAlignAndDistributeEnabled);
            RaisePropertyChanged(() => WidthWithBezels);
            RaisePropertyChanged(() => HeightWithBezels);
            RaisePropertyChanged(() => TopLeftX);
            RaisePropertyChanged(() => TopLeftY);
            RaisePropertyChanged(() => ItemRotation);
        }

        public void ClearSelectedItems()
        {
            foreach (var item in this.SelectedItems)
            {
                item.IsSelected = false;
            }
            this.SelectedItems.Clear();
        }

        public void RefreshSelectedItems()
        {
            var itemsToSelect = this.SelectedItems.ToList();
            this.SelectedItems.Clear();
            RaisePropertyChanged(() => SelectedItem);
            var itemsOnScreen = this.Displays.Concat(this.Sources).ToList();
            foreach (var item in itemsToSelect)
            {
                if (itemsOnScreen.Contains(item))
                {
                    this.SelectedItems.Add(item);
                }
            }
            RaisePropertyChanged(() => SelectedItem);
        }

        public ObservableCollection<EditorItem> SelectedItems
        {
            get
            {
                return this._selectedItems;
            }
        }

        public EditorItem SelectedItem
        {
            get
            {
                if (this.SelectedItems.Count != 1)
                    return null;
                return this.SelectedItems[0];
            }
        }

        public bool IsAnyItemSelected
        {
            get
            {
                return SelectedItems != null && this.SelectedItems.Count > 0;
            }
        }

        public bool IsAnyOutputSelected
        {
            get
            {
                if (IsAnyItemSelected)
                {
                    return this.SelectedItems.Any(i => i.Item is Model.VideoOutputConnector);
                }
                return false;
            }
        }

        public bool? SelectedItemsMaintainAspectRatio
        {
            get
            {
                var total = this.SelectedItems.Count();
                var value = this.SelectedItems.Where(item => item.MaintainAspectRatio).Count();
                if (total == value)
                    return true;
                if (value == 0)
                    return false;
                return null;
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_MaintainAspectRatio", String.Format("{0} {1}", this.WallCanvas.Number, value));
                foreach (var item in this.SelectedItems)
                {
                    item.MaintainAspectRatio = value.Value;
                }
            }
        }

        public int? WidthWithBezels
        {
            get
            {
                if (this.SelectedItems.Count > 0)
                {
                    int val = this.SelectedItems.Max(e => e.WidthWithBezels);
                    if (this.SelectedItems.All(e => e.WidthWithBezels == val))
                        return val;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {

                    foreach (var item in this.SelectedItems)
                    {
                        if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                        {
                            item.SetWidthSize(value.Value);
                        }
                        else
                        {
                            item.SetWidthSize(value.Value - item.Item.BezelLeft - item.Item.BezelRight);
                        }
                    }
                    this.RaisePropertyChanged(() => this.WidthWithBezels);
                    this.RaisePropertyChanged(() => this.HeightWithBezels);
                }
            }
        }
        public int? HeightWithBezels
        {
            get
            {
                if (this.SelectedItems.Count > 0)
                {
                    int val = this.SelectedItems.Max(e => e.HeightWithBezels);
                    if (this.SelectedItems.All(e => e.HeightWithBezels == val))
                        return val;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var item in this.SelectedItems)
                    {
                        if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
                        {
                            item.SetHeightSize(value.Value);
                        }
                        else
                        {
                            item.SetHeightSize(value.Value - item.Item.BezelTop - item.Item.BezelBottom);
                        }
                    }
                    this.RaisePropertyChanged(() => this.HeightWithBezels);
                    this.RaisePropertyChanged(() => this.WidthWithBezels);
                }
            }
        }
        public int? TopLeftX
        {
            get
            {
                if (this.SelectedItems.Count > 0)
                {
                    int val = this.SelectedItems.Max(e => e.Left);
                    if (this.SelectedItems.All(e => e.Left == val))
                        return val;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var item in this.SelectedItems)
                    {
                        item.SetLeft(value.Value, true);
                    }
                    this.RaisePropertyChanged(() => this.TopLeftX);

                }
            }
        }
        public int? TopLeftY
        {
            get
            {
                if (this.SelectedItems.Count > 0)
                {
                    int val = this.SelectedItems.Max(e => e.Top);
                    if (this.SelectedItems.All(e => e.Top == val))
                        return val;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var item in this.SelectedItems)
                    {
                        item.SetTop(value.Value, true);
                    }
                    this.RaisePropertyChanged(() => this.TopLeftY);
                }
            }
        }
        public int? ItemRotation
        {
            get
            {
                if (this.SelectedItems.Count > 0)
                {
                    int val = this.SelectedItems.Max(e => e.Rotation);
                    if (this.SelectedItems.All(e => e.Rotation == val))
                        return val;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var item in this.SelectedItems)
                    {
                        item.Rotation = value.Value;
                    }
                    this.RaisePropertyChanged(() => this.ItemRotation);
                }
            }
        }
        #endregion
        #region Size Settings
        public PixelMode EditorPixelMode
        {
            get
            {
                return Application.ApplicationSettings.EditorPixelMode;
            }
            set
            {
                if (value != Application.ApplicationSettings.EditorPixelMode)
                {
                    this.UsageReporting.ReportUsage("VideoWall_EditorPixelMode", String.Format("{0} {1}", this.WallCanvas.Number, value));
                    Application.ApplicationSettings.EditorPixelMode = value;
                    if (IsEdgeBlendModeEnabled)
                    {
                        RefreshEdgeBlendOverlapAreas();
                    }
                    SetDisplayUnit();
                    this.RaisePropertyChanged(() => this.EditorPixelMode);
                    this.RaisePropertyChanged(() => this.EditorCanvasHeight);
                    this.RaisePropertyChanged(() => this.EditorCanvasWidth);
                    this.RaisePropertyChanged(() => this.CenterCrossWidth);
                    this.RaisePropertyChanged(() => this.CenterCrossHeight);
                    this.RaisePropertyChanged(() => this.CenterHorizontalMargin);
                    this.RaisePropertyChanged(() => this.CenterVerticalMargin);
                    this.RaisePropertyChanged(() => this.TopLeftX);
                    this.RaisePropertyChanged(() => this.TopLeftY);
                    this.RaisePropertyChanged(() => this.WidthWithBezels);
                    this.RaisePropertyChanged(() => this.HeightWithBezels);
                    this.ZoomToFit(null);
                }
                UpdateMovementIncrement();
            }
        }

        private void SetDisplayUnit()
        {
            switch (Application.ApplicationSettings.EditorDisplayUnits)
            {
                case DisplayUnits.Inches:
                    DisplayUnit = "in";
                    break;
                case DisplayUnits.Millimeters:
                    DisplayUnit = "mm";
                    break;
                case DisplayUnits.CanvasPoints:
                    DisplayUnit = "cp";
                    break;
                default:
                    break;
            }
            this.RaisePropertyChanged(() => this.DisplayUnit);
        }
        public string DisplayUnit
        {
            get
            {
                return _displayUnit;
            }
            set
            {
                _displayUnit = value;
                this.RaisePropertyChanged(() => this.DisplayUnit);
            }
        }
        #endregion
        #region Canvas Size Configurator
        public int EditorCanvasWidth
        {
            get
            {
                return ConfigurationService.EditorCanvasWidth;
            }
        }

        public int EditorCanvasHeight
        {
            get
            {
                return ConfigurationService.EditorCanvasHeight;
            }
        }
        public int CenterCrossWidth
        {
            get
            {
                return ConfigurationService.CenterCrossWidth;
            }
        }
        public int CenterCrossHeight
        {
            get
            {
                return ConfigurationService.CenterCrossHeight;

            }
        }
        public Model.PortableThickness CenterVerticalMargin
        {
            get
            {
                var center = this.EditorCanvasWidth / 2;

                return new Model.PortableThickness(center - 1, center - (this.CenterCrossWidth / 2), center - 1, center - (this.CenterCrossWidth / 2));
            }
        }
        public Model.PortableThickness CenterHorizontalMargin
        {
            get
            {
                var center = this.EditorCanvasHeight / 2;

                return new Model.PortableThickness(center - (this.CenterCrossHeight / 2), center - 1, center - (this.CenterCrossHeight / 2), center - 1);
            }
        }
        #endregion
        #region Add Display and Source
        public void GetNewWindowforInput(Model.VideoInputConnector input, double dropPositionX, double dropPositionY)
        {
            var newWindow = Configuration.NextFreeWindowFor(this.WallCanvas);
            if (newWindow == null)
                return;
            newWindow.RevertToDefaults();
            var quality = this.ConfigurationService?.Configuration?.ConfigurationInfo?.RequestWindowQuality(input.DesiredWindowQuality, this.VideoWallIndex) ?? 0;
            newWindow.WDPQ = quality;
            newWindow.WallXPixelSize = _wallXPixelSize;
            newWindow.WallYPixelSize = _wallYPixelSize;
            var source = (from s in EquipmentManagerService.SourcesInventory where s.DeviceName == input.Equipment select s).FirstOrDefault();
            if (source == null)
            {
                source = (from s in EquipmentManagerService.SourcesInventory where s.DeviceName == input.DefaultEquipmentName select s).FirstOrDefault();
            }
            _isAssigningEquipmentToNewWindow = true;
            EquipmentManagerService.AssignEquipmentSource(source, input);
            if (source != null)
            {
                newWindow.PhysicalWidth = source.Width;
                newWindow.PhysicalHeight = source.Height;
                newWindow.CanvasWidth = newWindow.CanvasWidth == 0 ? source.PhysicalPixelWidth : newWindow.CanvasWidth;
                newWindow.CanvasHeight = newWindow.CanvasHeight == 0 ? source.PhysicalPixelHeight : newWindow.CanvasHeight;
                newWindow.PhysicalPixelHeight = source.PhysicalPixelHeight;
                newWindow.PhysicalPixelWidth = source.PhysicalPixelWidth;
            }
            _isAssigningEquipmentToNewWindow = false;
            newWindow.Input = input;
            newWindow.Zorder = this.Sources.Count + 1;
            newWindow.InitialDropPoint = new Model.PortablePoint(dropPositionX, dropPositionY);
            WallCanvas.WindowList.Add(newWindow);
        }

        public void GetNewOutput(Model.VideoOutputConnector output, double dropPositionX, double dropPositionY)
        {
            output?.RevertToDefaults();
            var display = (from d in EquipmentManagerService.DisplaysInventory where d.DeviceName == output.Equipment select d).FirstOrDefault();
            if (display == null)
            {
                display = (from d in EquipmentManagerService.DisplaysInventory where d.DeviceName == output.DefaultEquipmentName select d).FirstOrDefault();
            }

            EquipmentManagerService.AssignEquipmentDisplay(display, output);
            output.InitialDropPoint = new Model.PortablePoint(dropPositionX, dropPositionY);
            this.WallLayout.OutputList.Add(output);
            this.UpdateWallPixelSize(true);

            if (this.IsEdgeBlendModeEnabled)
            {
                this.EnableEdgeBlendControls();
            }
            this.RaisePropertyChanged(() => this.AvailableOutputs);
        }

        public void UpdateWallPixelSize(bool forceUpdate = false)
        {
            if (this.Displays.Count == 0)
            {
                return;
            }
            if (Application.ApplicationSettings.EditorPixelMode == PixelMode.Canvas && !forceUpdate)
            {
                return;
            }
            var stepX = Displays.Max(d => d.XPixelSize);
            var stepY = Displays.Max(d => d.YPixelSize);

            if (stepX < 0 || stepY < 0)
            {
                return;
            }

            if ((stepX != _wallXPixelSize || stepY != _wallYPixelSize) || forceUpdate)
            {
                _wallXPixelSize = stepX;
                _wallYPixelSize = stepY;
                UpdateMovementIncrement(forceUpdate);
                Messenger?.Publish(new WallPixelSizeChangedMessage(this, _wallXPixelSize, _wallYPixelSize));
                if (!forceUpdate)
                {
                    this.CalculateVideoWallBandwidth();
                }
            }
        }

        public ObservableViewModelCollection<EditorItem, Model.VideoOutputConnector> Displays
        {
            get { return this._displays; }
            set
            {
                this._displays = value;
                this.RaisePropertyChanged(() => this.Displays);
            }
        }
        public ObservableViewModelCollection<EditorItem, Model.Window> Sources
        {
            get { return this._sources; }
            set
            {
                this._sources = value;
                this.RaisePropertyChanged(() => this.Sources);
            }
        }
        #endregion
        #region Delete Display and Source
        private async void DoDeleteEditorItem(EditorItemListChangedMessage message)
        {
            var eiModel = (message.Sender as EditorItem);

            StartEdgeBlendItemMove();
            if (eiModel.Item is Model.VideoOutputConnector)
            {
                RefreshEdgeBlendOverlapAreas();
                RemoveOverlapsForOutput(eiModel.Item as Model.VideoOutputConnector);
                CompleteEdgeBlendItemMove();
                
                this.WallLayout.OutputList.Remove(eiModel.Item as Model.VideoOutputConnector);
                this.RaisePropertyChanged(() => this.AvailableOutputs);
            }
            else
            {
                var canvasWindow = (eiModel.Item as Model.Window);
                var storyboardsUsingMessageCanvas = Configuration.WindowsInStoryboardsUsedBy(WallCanvas);
                if (storyboardsUsingMessageCanvas.Contains(canvasWindow))
                {
                    var dialogSettings = new DialogSettings
                    {
                        AffirmativeButtonText = "Remove window from presets"
                    };
                    var result = await InteractionService.ShowMessageDialogAsync("Remove window from the video wall and presets",
                    $"As {canvasWindow.FullName} [{canvasWindow.Alias}] is used by presets on video wall {WallCanvas.Number}\n" +
                    "we will also need to remove it from the presets.", MessageDialogOptions.DestructiveAffirmativeAndNegative, dialogSettings);
                    if (result == MessageDialogButtons.Negative)
                    {
                        return;
                    }
                    Configuration.RemoveAnimationsWith(canvasWindow);
                }
                this.WallCanvas.WindowList.Remove(canvasWindow);
            }

            if (eiModel.IsSelected)
            {
                this.UpdateSelectedItems(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Remove, oldItems: new List<EditorItem> { (eiModel) }, newItems: null));
            }
            if (message.RestoreDefalutValues)
            {
                (eiModel.Item as Model.DaltalinBase)?.RevertToDefaults();
            }
            eiModel.Item = null;

            this.UpdateWallPixelSize();
        }

        private void RemoveOverlapsForOutput(Model.VideoOutputConnector outputConnector)
        {
            outputConnector.EdgeBlend_Mode = Model.EdgeBlend_Mode.Off;
        }
        #endregion
        #region Video Wall Movement

        private void UpdateMovementIncrement(bool forceUpdate = false)
        {
            var previousMovementIncrement = MovementIncrement;
            if (EditorPixelMode == PixelMode.Canvas)
            {
                MovementIncrement = 1;
            }
            else
            {
                switch (Application.ApplicationSettings.EditorDisplayUnits)
                {
                    case DisplayUnits.Inches:
                        MovementIncrement = _wallXPixelSize / 25400.0;
                        break;
                    case DisplayUnits.Millimeters:
                        if (_wallXPixelSize < 50)
                        {
                            MovementIncrement = (_wallXPixelSize / 1000.0) + ((_wallXPixelSize / 1000.0) / 2.0);
                        }
                        else
                        {
                            MovementIncrement = _wallXPixelSize / 1000.0;
                        }
                        break;
                    case DisplayUnits.CanvasPoints:
                        MovementIncrement = 1;
                        break;
                    default:
                        MovementIncrement = 1;
                        break;
                }
            }
            if (!(previousMovementIncrement == MovementIncrement) || forceUpdate)
            {
                Messenger.Publish(new MovementIncrementChangedMessage(this, MovementIncrement));
            }
        }

        public double MovementIncrement
        {
            get
            {
                return _movementIncrement;
            }
            set
            {
                _movementIncrement = value;
                this.RaisePropertyChanged(() => this.MovementIncrement);
            }
        }

        public int MinimumWidthHeight
        {
            get
            {
                return 0;
            }
        }

        public int MaximumWidthHeight
        {
            get
            {
                return int.MaxValue;
            }
        }
        #endregion
        #region Recording
        public bool RecordingEnabled
        {
            get
            {
                return this.Configuration.IsRecording;
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_RecordingEnabled", String.Format("{0} {1}", this.WallCanvas.Number, value));
                this.Configuration.IsRecording = value; 
                SetDisplaysIsEnabled(!value);
                this.RaisePropertyChanged(() => this.RecordingEnabled);
            }
        }
        #endregion
        #region Mode Tabs

        public bool ShowTimelineEditor
        {
            get
            {
                return _showTimelineEditor;
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_ShowTimelineEditor", String.Format("{0} {1}", this.WallCanvas.Number, value));
                _showTimelineEditor = value;
                if (!value)
                {
                    this.RecordingEnabled = false;
                    this.RightPaneSelectedTabIndex = _previousRightPaneSelectedTabIndex;
                    this.Configuration.Operation = Model.Operation.BaseValue;
                }
                else
                {
                    _previousRightPaneSelectedTabIndex = _rightPaneSelectedTabIndex;
                    this.RightPaneSelectedTabIndex = 1;
                    this.Configuration.Operation = Model.Operation.AnimationValue;
                    if (this.StoryboardTimelineEditorViewModel == null)
                    {
                        this.StoryboardTimelineEditorViewModel = ObjectCreator.CreateAndStart<StoryboardTimelineEditorViewModel>(new { Canvas = WallCanvas });
                        this.RaisePropertyChanged(() => StoryboardTimelineEditorViewModel);
                    }
                }
                this.RaisePropertyChanged(() => ShowTimelineEditor);
            }
        }

        private void SetDisplaysIsEnabled(bool isEnabled)
        {
            foreach (var item in Displays)
            {
                item.IsEnabled = isEnabled;
            }
        }

        public int RightPaneSelectedTabIndex
        {
            get
            {
                return _rightPaneSelectedTabIndex;
            }
            set
            {
                this.UsageReporting.ReportUsage("VideoWall_RightPaneSelectedTabIndex", String.Format("{0} {1}", this.WallCanvas.Number, value));

                if (value == 1)
                {
                    DeviceManagerService.StartPollingSlotsAsync();
                }
                else
                {
                    DeviceManagerService.StopPollingSlotsAsync();
                }

                _rightPaneSelectedTabIndex = value;
                this.RaisePropertyChanged(() => RightPaneSelectedTabIndex);
            }
        }
        #endregion
        #region Bandwith
        private int NormalizeRotation(int rotation)
        {
            int retRot = (rotation) % 360;

            if (retRot < 0)
                retRot += 360;

            return retRot;
        }

        public void CalculateVideoWallBandwidth()
        {
            double aggregateBandwith = 0;
            foreach (var item in Sources)
            {
                aggregateBandwith += CalculateWindowBandwidth(item.Item as Model.Window);
            }
            UsedBandwithPercentage = Math.Round((aggregateBandwith / 600) * 100, 0);
            UsedBandwithValue = Math.Round(aggregateBandwith);
        }

        private double CalculateWindowBandwidth(Model.Window window)
        {
            Model.Resolution set_res = new Model.NullResolution();
            if (window.Input == null)
                return 0;
            if (window.Input.Set_Resolution is Model.NullResolution)
            {
                var source = (from s in EquipmentManagerService.SourcesInventory where s.DeviceName == window.Input.Equipment select s).FirstOrDefault();
                if (source == null)
                {
                    source = (from s in EquipmentManagerService.SourcesInventory where s.DeviceName == window.Input.DefaultEquipmentName select s).FirstOrDefault();
                }
                if (source == null)
                    return 0;
                 set_res = source.SelectedResolution;
            }
            else{
                 set_res = window.Input.Set_Resolution;
            }


            var canHActive = (set_res.HActive > window.CanWidth && window.CanWidth > 0) ? window.CanWidth : set_res.HActive;
            var canVActive = (set_res.VActive > window.CanHeight && window.CanHeight > 0) ? window.CanHeight : set_res.VActive;

            double desiredCanvasHActive = (canHActive) > window.HorzontalQuality ? window.HorzontalQuality : canHActive;
            double desiredCanvasVActive = (canVActive) > window.VerticalQuality ? window.VerticalQuality : canVActive;
            return (desiredCanvasHActive) * (set_res.HFrequency) * (desiredCanvasVActive) / (set_res.VActive) / 1000;
        }

        public double UsedBandwithValue
        {
            get
            {
                return _usedBandwithValue;
            }
            set
            {
                _usedBandwithValue = value;
                RaisePropertyChanged(() => UsedBandwithValue);
            }
        }

        public double UsedBandwithPercentage
        {
            get
            {
                return _usedBandwithPercantage;
            }
            set
            {
                _usedBandwithPercantage = value;
                RaisePropertyChanged(() => UsedBandwithPercentage);
            }
        }


        #endregion

        #region Change Execution Modes

        public bool IsInImmediateMode
        {
            get
            {
                if (this.DeviceManagerService.DeviceContext.Device.ChangeExecutionMode != ChangeExecutionMode.Immediate)
                {
                    return false;
                }
                return true;
            }
            set
            {

                if (IsInImmediateMode == value)
                {
                    return;
                }

                if (value)
                {
                    EnableImmediateModeAsync();
                }
                else
                {
                    DisableImmediateModeAsync();
                }
                RaisePropertyChanged(() => IsInImmediateMode);
                UsageReporting.ReportUsage("VideoWall_IsInImmediateMode", String.Format("{0} {1}", WallCanvas.Number, value));
            }
        }

        public async Task EnableImmediateModeAsync()
        {
            try
            {
                await CheckFullSyncRequiredAsync();
                DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Immediate;
                await TakeAsync();
            }
            catch (OperationCanceledException)
            {
                await DisableImmediateModeAsync();
            }
        }

        public Task DisableImmediateModeAsync()
        {
            this.DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Synchronised;
            return Task.FromResult<object>(null);
        }

        #endregion

        #region Show New Equipment Flyout

        [MvxCommand(Name = "ToggleNewDisplays")]
        public void ToggleNewDisplays()
        {
            this.ShowingNewDisplay = !this.ShowingNewDisplay;
            this.UsageReporting.ReportUsage("VideoWall_ToggleNewDisplays", String.Format("{0} {1}", this.WallCanvas.Number, this.ShowingNewDisplay));
        }

        [MvxCommand(Name = "ToggleNewSources")]
        public void ToggleNewSources()
        {
            this.ShowingNewSource = !this.ShowingNewSource;
            this.UsageReporting.ReportUsage("VideoWall_ToggleNewSources", String.Format("{0} {1}", this.WallCanvas.Number, this.ShowingNewSource));
        }

        [MvxCommand(Name = "AddDisplay")]
        public void AddDisplay()
        {
            this.UsageReporting.ReportUsage("VideoWall_AddDisplay", String.Format("{0}", this.WallCanvas.Number));
            this.ShowViewModel<EquipmentDisplayListViewModel>();
        }

        [MvxCommand(Name = "AddSource")]
        public void AddSource()
        {
            this.UsageReporting.ReportUsage("VideoWall_AddSource", String.Format("{0}", this.WallCanvas.Number));
            this.ShowViewModel<EquipmentSourcesListViewModel>();
        }

        [MvxCommand(Name = "SelectAll")]
        public void SelectAll()
        {
            
            if (this.IsInPreviewMode)
            {
                return;
            }

            this.UsageReporting.ReportUsage("VideoWall_SelectAll", String.Format("{0}", this.WallCanvas.Number));

            List<EditorItem> selectableItems = new List<EditorItem>();
            foreach (var item in Displays.Concat(Sources))
            {
                if (item.CanSelect)
                {
                    selectableItems.Add(item);
                }
            }
            UpdateSelectedItems(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Add, oldItems: null, newItems: selectableItems));
        }

        [MvxCommand(Name = "DeSelectAll")]
        public void DeSelectAll()
        {
            this.UsageReporting.ReportUsage("VideoWall_DeSelectAll", String.Format("{0}", this.WallCanvas.Number));
            UpdateSelectedItems(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Clear, null, null));
        }

        [MvxCommand(Name = "Undo")]
        public void Undo()
        {
            if (this.IsInPreviewMode)
            {
                return;
            }

            this.UsageReporting.ReportUsage("VideoWall_Undo", String.Format("{0}", this.WallCanvas.Number));
            ConfigurationService?.Configuration.Undo();
            this.RefreshSelectedItems();
            this.RefreshEdgeBlendOverlapAreas();
            UpdateSelectedItemsPosition(new EditorItemPositionChangedMessage(this, PositionChangedAction.RecordInitialAllItems, 0, 0, 0, 0));
            this.RaiseAllPropertiesChanged();
        }

        [MvxCommand(Name = "Redo")]
        public void Redo()
        {
            if (this.IsInPreviewMode)
            {
                return;
            }

            this.UsageReporting.ReportUsage("VideoWall_Redo", String.Format("{0}", this.WallCanvas.Number));
            ConfigurationService?.Configuration.Redo();
            this.RefreshSelectedItems();
            this.RefreshEdgeBlendOverlapAreas();
            UpdateSelectedItemsPosition(new EditorItemPositionChangedMessage(this, PositionChangedAction.RecordInitialAllItems, 0, 0, 0, 0));
            this.RaiseAllPropertiesChanged();
        }
        #endregion

        public override string ToString()
        {
            return $"VideoWall {this.WallCanvas.Number}";
        }

        public ObservableCollection<EdgeBlendSetupViewModel> OverlapAreas { get; set; } = new ObservableCollection<EdgeBlendSetupViewModel>();
    }
}
