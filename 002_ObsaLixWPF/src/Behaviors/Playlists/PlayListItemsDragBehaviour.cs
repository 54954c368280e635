/*
 * Lets the user drag items out of an ItemsControl and shows a copy of the dragged item under the
 * pointer. A left-button press on an item whose runtime type is listed in SupportedTypes records a
 * DragContext holding the item, the control's Tag guid and the drag mode. Moving past the system's
 * minimum drag distance then calls the overridable OnDragDetected, which can add the pointer
 * adorner and starts a WPF DoDragDrop with that context as the payload. DoDragDrop blocks until
 * the drop ends; then, or on a button release with no drag, the press state and the adorner are
 * cleared. When AdornedElement is set, its DragEnter and PreviewDragOver events create the adorner
 * if needed and move it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.WPF.Behaviors.DragDrop;
using ObsaLix.WPF.Controls.Playlists;
using ObsaLix.WPF.Helpers;

namespace ObsaLix.WPF.Behaviors.Playlists
{
    /// <summary>
    /// This behaviour set ups items control container for drag type operations and associate a datatemplate to drag while dragging.
    /// </summary>
    public class PlayListItemsDragBehaviour : Behavior<ItemsControl>
    {
        /// <summary>
        /// Set only by a press on a supported item; until ResetState clears it, mouse moves are
        /// checked against the drag threshold.
        /// </summary>
        private bool _isMouseDown;
        /// <summary>
        /// Press point in the associated control's coordinates; the drag threshold and
        /// DragStarted's container lookup both measure from it.
        /// </summary>
        private Point _dragStartPosition;
        /// <summary>
        /// True from just before DoDragDrop until ResetState; OnDragDetected checks it so a running
        /// drag is not started again.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// Registered under the name "SupportedTypes"; with the default empty list no press is
        /// recorded, so no drag can start.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("SupportedTypes",
            typeof(IEnumerable<Type>), typeof(PlayListItemsDragBehaviour), new PropertyMetadata(new List<Type>()));

        public static readonly DependencyProperty IsDragStartedProperty = DependencyProperty.Register("IsDragStarted",
            typeof(bool), typeof(PlayListItemsDragBehaviour), new PropertyMetadata(false));

        /// <summary>
        /// The element whose drag events drive the adorner; the change callback moves the handlers
        /// from the old element to the new one.
        /// </summary>
        public static readonly DependencyProperty AdornedElementProperty = DependencyProperty.Register("AdornedElement",
            typeof(UIElement), typeof(PlayListItemsDragBehaviour), new PropertyMetadata(null, OnAdornedElementChanged));

        /// <summary>
        /// Only controls whether OnDragDetected adds the adorner; the drag itself starts either
        /// way.
        /// </summary>
        public static readonly DependencyProperty CanDragItemProperty = DependencyProperty.Register("CanDragItem",
            typeof(bool), typeof(PlayListItemsDragBehaviour), new PropertyMetadata(true));

        /// <summary>
        /// At most one per drag, because InitializeDragAdorner only builds one while this is null;
        /// DetachAdorners destroys it and sets it back to null.
        /// </summary>
        private DragAdorner _dragAdorner;

        public PlayListItemsDragBehaviour()
        {
            _isMouseDown = false;
            _isDragging = false;
            ItemTypes = new ObservableCollection<Type>();
        }

        public DragContext Data { get; protected set; }

        protected override void OnAttached()
        {
            // A fresh guid per attach, copied into every DragContext; the drop side compares it
            // with the target's Tag and accepts Move drops only onto this same control.
            AssociatedObject.Tag = Guid.NewGuid();
            // Preview (tunnelling) events let the behaviour see the press before item containers
            // handle it.
            AssociatedObject.PreviewMouseLeftButtonDown += itemsControl_PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseMove += itemsControl_PreviewMouseMove;
            AssociatedObject.PreviewMouseLeftButtonUp += itemsControl_PreviewMouseLeftButtonUp;
        }

        public ObservableCollection<Type> ItemTypes { get; set; }

        public DataTemplate DataTemplate { get; set; }

        /// <summary>
        /// Copied into each DragContext; Insert here, and subclasses override it to change how the
        /// drop side treats the item.
        /// </summary>
        public virtual PlaylistItemDragBehviour PlaylistItemDragBehviour => PlaylistItemDragBehviour.Insert;

        public IEnumerable<Type> SupportedTypes
        {
            get => (IEnumerable<Type>) GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public bool IsDragStarted
        {
            get => (bool) GetValue(IsDragStartedProperty);
            set => SetValue(IsDragStartedProperty, value);
        }

        public UIElement AdornedElement
        {
            get => (UIElement) GetValue(AdornedElementProperty);
            set => SetValue(AdornedElementProperty, value);
        }

        private static void OnAdornedElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var playListBehaviour = d as PlayListItemsDragBehaviour;
            // Old handlers are removed before new ones are added, so an element never gets them
            // twice when the value changes.
            if (e.OldValue != null && e.OldValue != e.NewValue)
            {
                (e.OldValue as UIElement).DragEnter -= playListBehaviour.AdornedElement_DragEnter;
                (e.OldValue as UIElement).PreviewDragOver -= playListBehaviour.AdornedElement_DragOver;
            }

            // Setting AdornedElement to null stops here, after the old element has been unhooked.
            if (playListBehaviour.AdornedElement == null)
            {
                return;
            }

            playListBehaviour.AdornedElement.DragEnter += playListBehaviour.AdornedElement_DragEnter;
            playListBehaviour.AdornedElement.PreviewDragOver += playListBehaviour.AdornedElement_DragOver;
        }

        public bool CanDragItem
        {
            get => (bool) GetValue(CanDragItemProperty);
            set => SetValue(CanDragItemProperty, value);
        }

        private void itemsControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var position = e.GetPosition(AssociatedObject);
            var container = Helper.GetItemContainerFromPoint(AssociatedObject, position);
            var dataObject = Helper.GetDataObjectFromItemsControl(AssociatedObject, position);
            // Matches on the exact runtime type, so a subclass of a listed type is not accepted; a
            // press on empty space gives null and records nothing.
            if (dataObject != null && SupportedTypes.Contains(dataObject.GetType()))
            {
                Data = new DragContext
                {
                    Data = dataObject,
                    Guid = (Guid) AssociatedObject.Tag,
                    PlaylistItemDragBehviour = PlaylistItemDragBehviour
                };
                _isMouseDown = true;
                _dragStartPosition = position;
            }
        }

        private void itemsControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_isMouseDown)
            {
                var itemsControl = (ItemsControl) sender;

                var currentPosition = e.GetPosition(AssociatedObject);
                // Compares the distance moved from the press point against the system minimums; if
                // the horizontal minimum is 4, moving from (10,10) to (16,10) gives 6 > 4 and
                // starts the drag.
                if ((_isDragging == false && Math.Abs(currentPosition.X - _dragStartPosition.X) >
                     SystemParameters.MinimumHorizontalDragDistance ||
                     Math.Abs(currentPosition.Y - _dragStartPosition.Y) >
                     SystemParameters.MinimumVerticalDragDistance))
                {
                    OnDragDetected(itemsControl, e);
                }
            }
        }

        /// <summary>
        /// The base version adds the adorner only if CanDragItem is true, then starts the drag
        /// unless one is already running.
        /// </summary>
        protected virtual void OnDragDetected(ItemsControl itemsControl, MouseEventArgs e)
        {
            if (CanDragItem)
            {
                InitializeDragAdorner(itemsControl, Data.Data, e.GetPosition(itemsControl));
            }

            if (!_isDragging)
            {
                DragStarted(itemsControl);
            }
        }


        private void itemsControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release with no drag clears the recorded press, so later moves do not start a
            // drag.
            ResetState();
            DetachAdorners();
        }

        private void AdornedElement_DragOver(object sender, DragEventArgs e)
        {
            // Uses the associated control's coordinates, the same ones InitializeDragAdorner uses.
            UpdateDragAdorner(e.GetPosition(AssociatedObject));
        }

        private void AdornedElement_DragEnter(object sender, DragEventArgs e)
        {
            // Data is null when this behaviour did not start the drag, so drags from elsewhere are
            // ignored here.
            if (Data != null)
            {
                // Does nothing if the adorner already exists; otherwise it creates one, for
                // example after CanDragItem kept OnDragDetected from doing so.
                InitializeDragAdorner(AssociatedObject, Data.Data, e.GetPosition(AssociatedObject));
                e.Handled = true;
            }
        }

        private void ResetState()
        {
            AssociatedObject.ReleaseMouseCapture();
            _isMouseDown = false;
            _isDragging = false;
            IsDragStarted = false;
            Data = null;
        }

        protected void DragStarted(ItemsControl itemsControl)
        {
            var isTypeSupported = SupportedTypes.Contains(Data.Data.GetType());

            if (Data.Data.GetType() != null
                && !isTypeSupported)
            {
                return;
            }

            var container = Helper.GetItemContainerFromPoint(itemsControl, _dragStartPosition);
            

            _isDragging = true;
            IsDragStarted = true;
            // The format key comes from the item's type, but the payload is the whole DragContext;
            // the drop side reads only the first format and expects a DragContext.
            var dragData = new DataObject(Data.Data.GetType(), Data);

            // Blocks until the drop finishes or is cancelled, so the reset below runs only after
            // the drop side is done.
            System.Windows.DragDrop.DoDragDrop(itemsControl, dragData,
                DragDropEffects.Move);
            ResetState();
            DetachAdorners();
        }

        protected void InitializeDragAdorner(ItemsControl itemsControl, object dragData, Point startPosition)
        {
            // Without a DataTemplate there is nothing to render, so no adorner is shown.
            if (DataTemplate != null && _dragAdorner == null)
            {
                var layer = AdornerLayer.GetAdornerLayer(itemsControl);
                _dragAdorner = new DragAdorner(dragData, DataTemplate, itemsControl, layer);
                _dragAdorner.UpdatePosition(startPosition.X, startPosition.Y);
            }
        }

        private void UpdateDragAdorner(Point currentPosition)
        {
            if (_dragAdorner != null)
            {
                _dragAdorner.UpdatePosition(currentPosition.X, currentPosition.Y);
            }
        }

        private void DetachAdorners()
        {
            if (_dragAdorner != null)
            {
                _dragAdorner.Destroy();
                // Cleared so the next drag builds a fresh adorner.
                _dragAdorner = null;
            }
        }
    }
}
