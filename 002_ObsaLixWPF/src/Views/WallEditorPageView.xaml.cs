/*
 * Code-behind for the wall editor page. It turns Ctrl+wheel, arrow and Delete keys, item clicks,
 * double-clicks and drops into messenger messages, and keeps the viewport centred on a remembered
 * canvas point as the zoom changes. When the scroll viewer loads, it requests a zoom-to-fit. When
 * a ZoomToFitChangedMessage arrives, it works out a centre point and a zoom factor, scrolls, and
 * publishes the zoom. Later scroll changes that alter the extent re-centre on that stored point.
 * HasLoaded blocks all zoom and centring work until the scroll viewer has loaded.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels;
using ObsaLix.WPF.Controls.Wall.EdgeBlend;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Mvx = MvvmCross.Platform.Mvx;

namespace ObsaLix.WPF.Views
{

    [Region("Middle")]
    public partial class WallEditorPageView : BasePageView
    {
        #region Fields

        /// <summary>
        /// Resolved only outside design mode, so it stays null in the designer; that is why most
        /// publishes here use the null-conditional operator.
        /// </summary>
        IMvxMessenger _messenger;
        /// <summary>
        /// Kept so OnNavigatingFrom can unsubscribe the zoom-to-fit handler.
        /// </summary>
        MvxSubscriptionToken _zoomToFitChangedMessageToken;

        /// <summary>
        /// Canvas-coordinate point that ScrollToCenterOnTarget keeps under the viewport centre.
        /// PerformZoomToFit and CaptureCenterPositionForTarget set it; a Ctrl+wheel zoom clears it,
        /// so the next extent change does not re-centre.
        /// </summary>
        Nullable<Point> _lastCenterPositionOnTarget;

        #endregion

        #region Constructors

        public WallEditorPageView() : base()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _messenger = Mvx.Resolve<IMvxMessenger>();

                // The handler is marshalled onto the UI thread because it reads and scrolls UI
                // elements.
                _zoomToFitChangedMessageToken = _messenger.SubscribeOnMainThread<ZoomToFitChangedMessage>(PerformZoomToFit);
            }

            // HasLoaded becomes true only here, so zoom messages arriving before load are ignored.
            PART_WallEditorScrollViewer.Loaded += PART_WallEditorPageView_Loaded;
            this.Unloaded += WallEditorPageView_Unloaded;

            PART_WallEditorScrollViewer.ScrollChanged += PART_WallEditorScrollViewer_ScrollChanged;
            PART_MasterCanvas.MouseWheel += PART_MasterCanvas_MouseWheel;
            PART_MasterCanvas.Drop += PART_MasterCanvas_Drop;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gate read by the scroll, zoom-to-fit and centring code; viewport sizes are not yet
        /// meaningful before it is set.
        /// </summary>
        public bool HasLoaded { get; set; }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Leaving the page disposes the canvas and drops the zoom-to-fit subscription.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            PART_MasterCanvas.Dispose();

            _messenger?.Unsubscribe<ZoomToFitChangedMessage>(_zoomToFitChangedMessageToken);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Detaches the handlers attached in the constructor, including this one, so the view is
        /// not called back after unload.
        /// </summary>
        private void WallEditorPageView_Unloaded(object sender, RoutedEventArgs e)
        {
            PART_WallEditorScrollViewer.Loaded -= PART_WallEditorPageView_Loaded;
            this.Unloaded -= WallEditorPageView_Unloaded;
            PART_WallEditorScrollViewer.ScrollChanged -= PART_WallEditorScrollViewer_ScrollChanged;
            PART_MasterCanvas.MouseWheel -= PART_MasterCanvas_MouseWheel;
        }

        /// <summary>
        /// The first zoom-to-fit is requested only once the viewport has a size to fit into.
        /// </summary>
        private void PART_WallEditorPageView_Loaded(object sender, RoutedEventArgs e)
        {
            HasLoaded = true;
            _messenger?.Publish(new ZoomChangedMessage(this, ZoomAction.SetZoomToFit));
        }

        private void PART_WallEditorScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (!HasLoaded)
            {
                return;
            }

            // A change in the extent means content was rescaled; a plain scroll leaves the extent
            // unchanged and does not re-centre.
            if (e.ExtentHeightChange != 0 || e.ExtentWidthChange != 0)
            {
                // Extent Change means zoom change, adjust for new zoom
                ScrollToCenterOnTarget();
            }
        }

        /// <summary>
        /// Only Ctrl+wheel is taken over. A negative delta zooms out and a positive one zooms in. A
        /// zero delta publishes nothing but is still marked handled, so the scroll viewer does not
        /// scroll.
        /// </summary>
        private void PART_MasterCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ZoomAction zoomAction = e.Delta < 0 ? ZoomAction.ZoomOut : ZoomAction.ZoomIn;

                if (e.Delta != 0)
                {
                    // The flag is reset in SmoothScaleBehavior_AnimationCompleted once the zoom
                    // animation ends.
                    PART_WallEditorScrollViewer.IsMouseWheelZoom = true;
                    _lastCenterPositionOnTarget = null;
                    _messenger?.Publish(new ZoomChangedMessage(this, zoomAction));
                }
                e.Handled = true;
            }
        }

        private void PART_MasterCanvas_Drop(object sender, DragEventArgs e)
        {
            // Only drops carrying a DaltalinBase under the "base" format create wall items. The
            // position is in canvas coordinates.
            if (e.Data.GetDataPresent("base"))
            {
                DaltalinBase daltalinBase = e.Data.GetData("base") as DaltalinBase;

                var dropPosition = e.GetPosition(PART_MasterCanvas);

                // Drops of any other DaltalinBase type are ignored. The view assumes its
                // DataContext is a WallEditorPageViewModel.
                if (daltalinBase is VideoInputConnector)
                {
                    (this.DataContext as WallEditorPageViewModel).CurrentVideoWall.GetNewWindowforInput(daltalinBase as VideoInputConnector, dropPosition.X, dropPosition.Y);
                }
                else if (daltalinBase is VideoOutputConnector)
                {
                    (this.DataContext as WallEditorPageViewModel).CurrentVideoWall.GetNewOutput(daltalinBase as VideoOutputConnector, dropPosition.X, dropPosition.Y);
                }
            }
        }

        /// <summary>
        /// Key presses on the items control are routed to the same handler, despite its name.
        /// </summary>
        private void ItemsControl_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyUp(sender, e);
        }

        void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Keys are consumed only while something is selected; with an empty selection every
            // key passes through unhandled.
            if ((this.DataContext as WallEditorPageViewModel).CurrentVideoWall.SelectedItems.Count > 0)
            {
                switch (e.Key)
                {
                    case Key.Down:
                        MoveSelected(WallKeyHandler.Down);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        MoveSelected(WallKeyHandler.Left);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        MoveSelected(WallKeyHandler.Right);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        MoveSelected(WallKeyHandler.Up);
                        e.Handled = true;
                        break;
                    case Key.Delete:
                        DeleteSelected();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Each held modifier multiplies the step by 10: Shift alone gives 10, Shift+Ctrl gives
        /// 100, and all three give 1000. Right and Up negate the amount, so Shift+Right sends -10,
        /// while Down and Left stay positive.
        /// </summary>
        private void MoveSelected(WallKeyHandler keyHandler)
        {
            int moveAmount = 1;

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                moveAmount *= 10;
            }

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                moveAmount *= 10;
            }

            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                moveAmount *= 10;
            }

            switch (keyHandler)
            {
                case WallKeyHandler.Right:
                    moveAmount *= -1;
                    break;

                case WallKeyHandler.Up:
                    moveAmount *= -1;
                    break;
            }

            // Only the direction and signed amount are sent; the subscriber applies them to the
            // selection.
            _messenger.Publish<WallKeyboardHandlerMessage>(new WallKeyboardHandlerMessage(this, keyHandler, moveAmount));

        }

        private void DeleteSelected()
        {
            // Delete carries no amount, so null is passed.
            _messenger.Publish<WallKeyboardHandlerMessage>(new WallKeyboardHandlerMessage(this, WallKeyHandler.Delete, null));
        }

        /// <summary>
        /// Without Ctrl the selection is cleared first, so a plain click leaves at most the clicked
        /// item selected. With Ctrl held, the item is added or removed according to its IsSelected
        /// value as read in this handler.
        /// </summary>
        private void EditorItemButton_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is EditorItem)
            {
                EditorItem clickedEditorItem = (sender as FrameworkElement).DataContext as EditorItem;

                if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                {
                    _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Clear, null, null));
                }

                if (clickedEditorItem.IsSelected)
                {
                    _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Add, null, new List<EditorItem>() { clickedEditorItem }));
                }
                else
                {
                    _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Remove, new List<EditorItem>() { clickedEditorItem }, null));
                }
            }
        }

        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Items whose CanSelect is false ignore double-clicks.
            if ((sender as FrameworkElement).DataContext is EditorItem && ((sender as FrameworkElement).DataContext as EditorItem).CanSelect)
            {
                _messenger?.Publish(new EditorItemDoubleClickMessage(this));
            }
        }

        private void EdgeBlendArea_Loaded(object sender, RoutedEventArgs e)
        {
            // Each overlap area on the canvas carries the add and remove edge-blend buttons, once.
            var area = sender as UIElement;
            // GetAdornerLayer returns null when no adorner layer exists above the element, and
            // GetAdorners returns null when the element has none yet. These checks keep a single
            // adorner per area even if Loaded fires again.
            var layer = AdornerLayer.GetAdornerLayer(area);
            if (layer != null && layer.GetAdorners(area) == null)
            {
                layer.Add(new EdgeBlendAreaAdorner(area));
            }
        }

        private void SmoothScaleBehavior_AnimationCompleted(object sender, EventArgs e)
        {
            PART_WallEditorScrollViewer.IsMouseWheelZoom = false;
        }

        /// <summary>
        /// Stores the canvas point currently at the viewport centre, so the next extent change
        /// scrolls that point back to the centre.
        /// </summary>
        private void CaptureCenterPositionForTarget(object sender, RoutedEventArgs e)
        {
            var point = new Point(PART_WallEditorScrollViewer.ViewportWidth / 2.0, PART_WallEditorScrollViewer.ViewportHeight / 2.0);
            _lastCenterPositionOnTarget = PART_WallEditorScrollViewer.TranslatePoint(point, PART_MasterCanvas);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: a 1000x500 viewport and a 2000x500 wall give options of 0.5 and 1.0. The
        /// smaller value, 0.5, keeps the whole wall visible, and 0.5 / 1.5 ≈ 0.333 is published.
        /// </summary>
        private void PerformZoomToFit(ZoomToFitChangedMessage obj)
        {
            if (!HasLoaded)
            {
                return;
            }

            var wallWidth = WallPixelHelper.MicronsToWallPixels(obj.Width);
            var wallHeight = WallPixelHelper.MicronsToWallPixels(obj.Height);
            var wallTop = WallPixelHelper.MicronsToWallPixels(obj.Top);
            var wallLeft = WallPixelHelper.MicronsToWallPixels(obj.Left);

            var zoomFactorOptionOne = PART_WallEditorScrollViewer.ViewportWidth / wallWidth;
            var zoomFactorOptionTwo = PART_WallEditorScrollViewer.ViewportHeight / wallHeight;

            // Zoom factor to fit the window is the smaller of the two
            var zoomFactor = Math.Min(zoomFactorOptionOne, zoomFactorOptionTwo);

            // Center point of canvas offset on the canvas
            var centerX = wallLeft + (wallWidth / 2) + PART_MasterCanvas.Width / 2;
            // The wall coordinates are shifted by half the canvas size. For example, left 0, width
            // 2000 and canvas width 10000 give centerX = 0 + 1000 + 5000 = 6000.
            var centerY = wallTop + (wallHeight / 2) + PART_MasterCanvas.Height / 2;

            // Set for scroll to center to handle
            _lastCenterPositionOnTarget = new Point(centerX, centerY);

            // Scrolls to the new centre first. The extent change caused by the zoom then
            // re-centres on the same stored point.
            ScrollToCenterOnTarget();

            _messenger?.Publish(new ZoomChangedMessage(this, ZoomAction.ZoomToValue, zoomFactor / 1.5));
        }

        /// <summary>
        /// Converts the viewport's top-left, centre and bottom-right into canvas coordinates. It
        /// then shifts that viewport-sized rectangle by the gap between the target and the current
        /// centre, and asks the canvas to bring it into view. Example: a target of (6000,3000) with
        /// a current centre of (500,250) shifts the rectangle by (5500,2750), so the target lands
        /// in the middle.
        /// </summary>
        private void ScrollToCenterOnTarget()
        {
            if (!HasLoaded)
            {
                return;
            }

            // With no stored target, for example right after a Ctrl+wheel zoom, the scroll
            // position is left alone.
            if (_lastCenterPositionOnTarget.HasValue)
            {
                var topLeft = new Point(0, 0);
                var topLeftOfScrollViewer = PART_WallEditorScrollViewer.TranslatePoint(topLeft, PART_MasterCanvas);

                var center = new Point(PART_WallEditorScrollViewer.ViewportWidth / 2.0, PART_WallEditorScrollViewer.ViewportHeight / 2.0);
                var centerOfScrollViewer = PART_WallEditorScrollViewer.TranslatePoint(center, PART_MasterCanvas);

                var bottomRightCorner = new Point(PART_WallEditorScrollViewer.ViewportWidth, PART_WallEditorScrollViewer.ViewportHeight);
                var bottomRightOfScrollViewer = PART_WallEditorScrollViewer.TranslatePoint(bottomRightCorner, PART_MasterCanvas);

                var amountForXTranslate = _lastCenterPositionOnTarget.Value.X - centerOfScrollViewer.X;
                var amountForYTranslate = _lastCenterPositionOnTarget.Value.Y - centerOfScrollViewer.Y;

                topLeftOfScrollViewer.Offset(amountForXTranslate, amountForYTranslate);
                bottomRightOfScrollViewer.Offset(amountForXTranslate, amountForYTranslate);

                var targetToBringIntoView = new Rect(topLeftOfScrollViewer, bottomRightOfScrollViewer);

                PART_MasterCanvas.BringIntoView(targetToBringIntoView);
            }
        }

        #endregion


    }
}
