using ObsaLix.Core.ViewModels;
using ObsaLix.WPF.Helpers;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ObsaLix.WPF.Controls.Wall
{
    /// <summary>
    /// Interaction logic for CanvasControl.xaml
    /// </summary>
    public partial class CanvasControl : Canvas, IDisposable
    {
        /// <summary>
        /// Anchor of the rubber-band rectangle; null whenever no rectangle selection is in
        /// progress.
        /// </summary>
        private Point? _initialSelectPosition;
        /// <summary>
        /// While true, a pressed item does not move until the pointer leaves the threshold box;
        /// after the first move it follows every move until the next press.
        /// </summary>
        private bool _isStuck = true;
        /// <summary>
        /// Thresholds are in device-independent units, measured from _clickPosition.
        /// </summary>
        private readonly int MinimumHorizontalDragDelta = 125;
        private readonly int MinimumVerticalDragDelta = 125;
        private bool _isDragging;
        private Point _clickPosition;
        private IMvxMessenger _messenger;
        /// <summary>
        /// Set once per rendered frame and cleared by the first mouse move handled, so at most one
        /// move is processed per frame.
        /// </summary>
        private bool _updateMouseMove;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasControl"/> class.
        /// </summary>
        public CanvasControl()
        {
            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this)) SetRuntimeFields();

            // Rendering is a static event and keeps this control referenced until Dispose
            // unsubscribes.
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        /// <summary>
        /// Sets the runtime fields.
        /// </summary>
        private void SetRuntimeFields()
        {
            _messenger = Mvx.Resolve<IMvxMessenger>();
        }

        /// <summary>
        /// Adds the editor items.
        /// </summary>
        /// <param name="items">The items.</param>
        private void AddEditorItems(List<EditorItem> items)
        {
            // Empty lists are never published, so a rectangle that hits nothing sends no Add
            // message.
            if (items.Count > 0) _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Add, null, items));
        }

        /// <summary>
        /// Removes the editor item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void RemoveEditorItem(EditorItem item)
        {
            // Remove carries the item in the removed-items slot, while Add uses the added-items
            // slot.
            _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Remove, new List<EditorItem> { item }, null));
        }

        /// <summary>
        /// Clears the editor items.
        /// </summary>
        private void ClearEditorItems()
        {
            _messenger?.Publish(new EditorItemSelectionChangedMessage(this, SelectionChangedAction.Clear, null, null));
        }

        /// <summary>
        /// Called when a mouse button is released.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            // The canvas captures the mouse only when the press started on empty canvas.
            if (e.OriginalSource is CanvasControl) ReleaseMouseCapture();

            // The rectangle selection uses the mouse-up position, so it must run before the anchor
            // is cleared and the rectangle collapsed.
            if (_initialSelectPosition.HasValue) PerformMultiSelect(e);
            _initialSelectPosition = null;

            SelectionRect.Height = SelectionRect.Width = 0;

            var itemToRelease = UIHelper.FindVisualParent<EditorItemControl>(e.OriginalSource as UIElement);
            // The source may be the item control itself, in which case it is taken directly.
            if (e.OriginalSource is EditorItemControl) itemToRelease = e.OriginalSource as EditorItemControl;

            // A drag ends only on the left button; the End message carries no coordinates.
            if (null != itemToRelease && MouseButton.Left == e.ChangedButton)
            {
                _isDragging = false;
                itemToRelease.ReleaseMouseCapture();

                _messenger?.Publish(new EditorItemPositionChangedMessage(this, PositionChangedAction.Completed, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown" /> routed event is raised on this element. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data. The event data reports that one or more mouse buttons were pressed.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A press on empty canvas always clears the selection, even with Ctrl held; Ctrl only
            // prevents a rubber-band rectangle from starting.
            if (e.OriginalSource is CanvasControl)
            {
                CaptureMouse();
                ClearEditorItems();

                if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                {
                    _initialSelectPosition = e.GetPosition(this);
                }
            }

            var item = UIHelper.FindVisualParent<EditorItemControl>(e.OriginalSource as UIElement);
            if (null != item)
            {
                // Items with hit testing off are neither selected nor dragged.
                if (item.IsHitTestVisible)
                {
                    // Moves keyboard focus to the enclosing scroll viewer named "scrollViewer", if
                    // there is one.
                    UIHelper.FindParentByName<ScrollViewer>(this, "scrollViewer")?.Focus();

                    _messenger?.Publish(new EditorItemPositionChangedMessage(this, PositionChangedAction.RecordInitial, 0, 0, 0, 0));

                    var lay = AdornerLayer.GetAdornerLayer(e.Source as UIElement);
                    // Each press resets the threshold and records the anchor the drag distance is
                    // measured from.
                    _isStuck = true;
                    _clickPosition = e.GetPosition(this);
                    item.CaptureMouse();
                    _isDragging = true;

                    //if control clicked is selected and control key is pressed remove control else add control to selected items collection if it is not already there
                    if ((item.DataContext as EditorItem).IsSelected)
                    {
                        // Ctrl-click on a selected item deselects it; a plain click on a selected
                        // item leaves the selection unchanged.
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            RemoveEditorItem(item.DataContext as EditorItem);
                        }
                    }
                    else
                    {
                        var editorItem = item.DataContext as EditorItem;

                        // A plain click on an unselected item replaces the selection, while
                        // Ctrl-click adds to it.
                        if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                        {
                            ClearEditorItems();
                        }

                        AddEditorItems(new List<EditorItem> { editorItem });
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves arriving between frames are dropped, base handling included.
            if (!_updateMouseMove)
                return;

            _updateMouseMove = false;

            base.OnMouseMove(e);

            var itemToMove = UIHelper.FindVisualParent<EditorItemControl>(e.OriginalSource as UIElement);
            if (e.OriginalSource is EditorItemControl) itemToMove = e.OriginalSource as EditorItemControl;

            if (_isDragging && null != itemToMove)
            {
                var position = e.GetPosition(this);
                var moveDistanceX = Math.Abs(_clickPosition.X - position.X);
                var moveDistanceY = Math.Abs(_clickPosition.Y - position.Y);

                // Example: press at (100,100). Moving to (200,220) gives deltas 100 and 120, so
                // the item stays put; moving to (230,100) gives an X delta of 130 > 125, and the
                // drag starts.
                if (!_isStuck || moveDistanceX > MinimumHorizontalDragDelta || moveDistanceY > MinimumVerticalDragDelta)
                {
                    // Both the current position and the press anchor are sent, so the receiver can
                    // derive the offset.
                    _messenger?.Publish(new EditorItemPositionChangedMessage(this, PositionChangedAction.Update, position.X, position.Y, _clickPosition.X, _clickPosition.Y));
                    e.Handled = true;
                    _isStuck = false;
                }
            }
            else if (_initialSelectPosition.HasValue)
            {
                var currentPosition = e.GetPosition(this);
                // Taking the minimum corner and absolute sizes lets the rectangle be drawn in any
                // direction. Example: start (50,80), now (20,100) gives left 20, top 80, size 30 x
                // 20.
                SelectionRect.Margin = new Thickness { Left = Math.Min(_initialSelectPosition.Value.X, currentPosition.X), Top = Math.Min(_initialSelectPosition.Value.Y, currentPosition.Y) };
                SelectionRect.Width = Math.Abs(_initialSelectPosition.Value.X - currentPosition.X);
                SelectionRect.Height = Math.Abs(_initialSelectPosition.Value.Y - currentPosition.Y);

                e.Handled = true;
            }
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e) => _updateMouseMove = true;

        /// <summary>
        /// Gets the adorners of type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The <see cref="T"/>.
        /// </returns>
        private T GetAdornersOfType<T>(UIElement element) where T : Adorner
        {
            // GetAdornerLayer returns null when there is no layer, and GetAdorners returns null
            // when the element has none; the catch turns either case into a null result. Otherwise
            // the first adorner of type T is returned.
            var layer = AdornerLayer.GetAdornerLayer(element);
            try
            {
                var adorners = layer.GetAdorners(element);
                foreach (var adorner in adorners)
                {
                    if (adorner is T) return adorner as T;
                }
            }
            catch (NullReferenceException)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Performs the multi select.
        /// </summary>
        /// <param name="e">The e.</param>
        private void PerformMultiSelect(MouseButtonEventArgs e)
        {
            var currentPosition = e.GetPosition(this);
            // Bounds are shifted by half the canvas Width and Height, so Intersects receives
            // coordinates relative to the canvas centre. Example: Width 2000 with x from 1100 to
            // 1300 gives left 100 and right 300.
            var left = Math.Min(_initialSelectPosition.Value.X, currentPosition.X) - Width / 2;
            var top = Math.Min(_initialSelectPosition.Value.Y, currentPosition.Y) - Height / 2;
            var right = left + Math.Abs(_initialSelectPosition.Value.X - currentPosition.X);
            var bottom = top + Math.Abs(_initialSelectPosition.Value.Y - currentPosition.Y);

            // Without Ctrl a box selection replaces the selection; with Ctrl it adds to it.
            if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                ClearEditorItems();
            }

            foreach (var element in UIHelper.FindChildren<UserControl>(this, false))
            {
                var editorItem = element.DataContext as EditorItem;

                // Each hit item is published as its own one-item Add message; hidden or
                // non-hit-testable items are skipped.
                if (element.IsHitTestVisible && editorItem.Visible)
                {
                    var items = new List<EditorItem>();

                    if (editorItem.Intersects(left, top, right, bottom))
                    {
                        var adorner = AdornerLayer.GetAdornerLayer(element);

                        items.Add(editorItem);
                    }

                    AddEditorItems(items);
                }
            }
        }

        /// <summary>
        /// Removes all adorners from control.
        /// </summary>
        /// <param name="elementToRemove">The element to remove.</param>
        private void RemoveAllAdornersFromControl(UIElement elementToRemove)
        {
            var layer = AdornerLayer.GetAdornerLayer(elementToRemove);
            try
            {
                // The same null cases as in GetAdornersOfType are silently ignored here.
                var adorners = layer.GetAdorners(elementToRemove);
                foreach (var adorner in adorners)
                {
                    layer.Remove(adorner);
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Puts an item's adorners in step with its EditorItem: the resize and rotate thumbs
        /// while it is selected, the edge-blend arrows while ShowEdgeBlendControl is true.
        /// </summary>
        /// <param name="control">The item control.</param>
        internal void UpdateAdorners(EditorItemControl control)
        {
            var item = control.DataContext as EditorItem;
            var layer = AdornerLayer.GetAdornerLayer(control);
            if (item == null || layer == null) return;

            if (item.IsSelected != (GetAdornersOfType<EditorItemAdorner>(control) != null)
                || item.ShowEdgeBlendControl != (GetAdornersOfType<EdgeBlend.EdgeBlendPositionAdorner>(control) != null))
            {
                RemoveAllAdornersFromControl(control);
                if (item.IsSelected) layer.Add(new EditorItemAdorner(control));
                if (item.ShowEdgeBlendControl) layer.Add(new EdgeBlend.EdgeBlendPositionAdorner(control));
            }
        }

        /// <summary>
        /// Handles the Loaded event of the Canvas control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            UIHelper.FindParentByName<ScrollViewer>(this, "scrollViewer")?.Focus();
        }

        #region IDisposable Support

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing from the static Rendering event drops its reference to this
                // control.
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
            }
        }

        #endregion
    }
}
