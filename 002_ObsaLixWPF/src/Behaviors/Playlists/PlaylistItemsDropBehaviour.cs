using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.WPF.Behaviors.DragDrop;
using ObsaLix.WPF.Controls.Playlists;
using ObsaLix.WPF.Helpers;

namespace ObsaLix.WPF.Behaviors.Playlists
{
    /// <summary>
    /// This attached propertyis for container to accept drop of items. target dependency object can be any object.
    /// </summary>
    public static class PlaylistItemsDropBehaviour
    {
        private static readonly DependencyProperty PreviewDropCommandProperty =
            DependencyProperty.RegisterAttached("PreviewDropCommand", typeof(ICommand),
                typeof(PlaylistItemsDropBehaviour),
                new PropertyMetadata(PreviewDropCommandPropertyChangedCallBack));

        public static readonly DependencyProperty CanDropProperty =
            DependencyProperty.RegisterAttached("CanDrop", typeof(bool), typeof(PlaylistItemsDropBehaviour),
                new PropertyMetadata(CanDropPropertyChangedCallBack));

        public static readonly DependencyProperty UnSupportedDropTypesProperty =
            DependencyProperty.RegisterAttached("UnSupportedDropTypes", typeof(IEnumerable<Type>),
                typeof(PlaylistItemsDropBehaviour), new PropertyMetadata(new List<Type>()));

        private static readonly DependencyProperty HasDropHandlersProperty =
            DependencyProperty.RegisterAttached("HasDropHandlers", typeof(bool), typeof(PlaylistItemsDropBehaviour));

        /// <summary>
        /// Shared by every element using this behaviour, so only one insertion marker exists at a
        /// time.
        /// </summary>
        private static InsertAdorner _insertAdorner;

        public static void SetCanDrop(this UIElement inUIElement, bool value)
        {
            inUIElement.SetValue(CanDropProperty, value);
        }

        private static bool GetCanDrop(UIElement inUIElement)
        {
            return (bool) inUIElement.GetValue(CanDropProperty);
        }

        public static void SetUnSupportedDropTypes(this UIElement inUIElement, IEnumerable<Type> value)
        {
            inUIElement.SetValue(UnSupportedDropTypesProperty, value);
        }

        private static IEnumerable<Type> GetUnSupportedDropTypes(UIElement inUIElement)
        {
            return (IEnumerable<Type>) inUIElement.GetValue(UnSupportedDropTypesProperty);
        }

        private static void CanDropPropertyChangedCallBack(DependencyObject inDependencyObject,
            DependencyPropertyChangedEventArgs inEventArgs)
        {
            // AllowDrop is decided from the DataContext present when CanDrop changes. A
            // DataContext assigned later is not re-checked.
            if (!(inDependencyObject is FrameworkElement uiOnDropCommandAdorner))
            {
                return;
            }

            // if playlist dialog has CanInsertItems value to false it means that it was opended as property for a dialog.
            // so framework element dont have to accept drops.
            if (uiOnDropCommandAdorner.DataContext is PlaylistBaseViewModel playlistVm &&
                !playlistVm.CanInsertItems)
            {
                uiOnDropCommandAdorner.AllowDrop = false;
                return;
            }

            uiOnDropCommandAdorner.AllowDrop = (bool) inEventArgs.NewValue;
        }

        public static void SetPreviewDropCommand(this UIElement inUIElement, ICommand inCommand)
        {
            inUIElement.SetValue(PreviewDropCommandProperty, inCommand);
        }

        private static ICommand GetPreviewDropCommand(UIElement inUIElement)
        {
            return (ICommand) inUIElement.GetValue(PreviewDropCommandProperty);
        }


        private static void PreviewDropCommandPropertyChangedCallBack(DependencyObject inDependencyObject,
            DependencyPropertyChangedEventArgs inEventArgs)
        {
            if (!(inDependencyObject is UIElement attachedUIElement))
            {
                return;
            }

            // Setting a drop command always enables dropping, regardless of CanDrop.
            attachedUIElement.AllowDrop = true;

            // The handlers read the current command, so they are added once however often it changes.
            if ((bool) attachedUIElement.GetValue(HasDropHandlersProperty))
            {
                return;
            }
            attachedUIElement.SetValue(HasDropHandlersProperty, true);

            // to find an empty queue item container adorned element,
            // we cant find item adorner placeholder. so, we need to find now playing adorned element.
            Rectangle _empyQueueAdornedElement = UIHelper.FindChildByName<Rectangle>(
                (attachedUIElement as FrameworkElement).Parent, "NowPlayingPlaceHolder");

            attachedUIElement.PreviewDrop += (sender, args) =>
            {
                // Only the first format is read; the drag side puts a single format whose payload
                // is a DragContext. Data from other applications is left alone.
                var data = args.Data.GetData(args.Data.GetFormats()[0]);
                if (!(data is DragContext))
                {
                    return;
                }

                // we must execute command only if move drag behaviour is selected and drag and dropped happened on same control (same guid)
                if ((data as DragContext).PlaylistItemDragBehviour == PlaylistItemDragBehviour.Move)
                {
                    // A Move is accepted only by the element whose Tag holds the Guid stamped by
                    // the drag behaviour. This requires both behaviours to be on the same control.
                    if ((data as DragContext).Guid.ToString() != (attachedUIElement as FrameworkElement).Tag.ToString())
                    {
                        return;
                    }
                }

                // A top-half hit inserts before the item and a bottom-half hit after it; see
                // FindInsertionIndex.
                var index = FindInsertionIndex(sender as ItemsControl, args);

                ActiveQueueDropContext dropContext = null;
                // Items that are not IPlaylistDroppableItem execute no command, but the marker is
                // still removed and the drop marked handled.
                if ((data as DragContext).Data is IPlaylistDroppableItem)
                {
                    var playlistDroppable = (data as DragContext).Data as IPlaylistDroppableItem;
                    dropContext = new ActiveQueueDropContext
                    {
                        ActiveQueueItem = playlistDroppable,
                        InsertIndex = index,
                        PlaylistItemDragBehviour = (data as DragContext).PlaylistItemDragBehviour
                    };
                }

                // execute command with updated paramater
                if (dropContext != null)
                {
                    GetPreviewDropCommand(attachedUIElement).Execute(dropContext);
                }

                DetachAdorners();
                args.Handled = true;
            };
            attachedUIElement.PreviewDragOver += (sender, args) =>
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(attachedUIElement);
                var itemsControl = (ItemsControl) sender;
                var data = args.Data.GetData(args.Data.GetFormats()[0]);
                if (!(data is DragContext))
                {
                    return;
                }

                // in some scenarios (specially in create playlist) we want few type not to get accepted
                if (GetUnSupportedDropTypes(attachedUIElement).Contains((data as DragContext).Data.GetType()))
                {
                    return;
                }


                // we must execute command only if move drag behaviour is selected and drag and dropped happened on same control (same guid)
                if ((data as DragContext).PlaylistItemDragBehviour == PlaylistItemDragBehviour.Move)
                {
                    if ((data as DragContext).Guid.ToString() != (attachedUIElement as FrameworkElement).Tag.ToString())
                    {
                        return;
                    }
                }

                // find scroll viewer
                var scrollViewer = UIHelper.FindParentByName<ScrollViewer>(itemsControl, "PlayQueueScrollView");

                // defines in/out scroll zone in pixel (20px).
                var scrollMargin = 20d;

                // defines scroll value when mouse reach in/out scroll zone area
                var scrollValue = 5d;

                // if scroll viewer is found
                if (scrollViewer != null)
                {
                    // get drag event x position
                    var x = args.GetPosition(scrollViewer).X;

                    // is in left side (start)
                    if (x < scrollMargin)
                    {
                        // scroll defined scroll value
                        scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - scrollValue);
                    }
                    else if (x > scrollViewer.ActualWidth - scrollMargin) // in right side (end)
                    {
                        scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + scrollValue);
                    }
                }

                // find best location where we need to place adorned element and show adorner to point it
                if (_insertAdorner == null)
                {
                    var itemContainer = GetItemContainer(itemsControl, args);
                    if (itemContainer != null)
                    {
                        _insertAdorner = new InsertAdorner(
                            Helper.IsPointInTopHalf(itemContainer, args),
                            false,
                            itemContainer,
                            adornerLayer);
                    }
                    // we dont have any item container to add adorment because queue is empty.
                    // so, just adorn it on now playingn placeholder.
                    else if (_empyQueueAdornedElement != null)
                    {
                        // An empty queue has no item containers, so the marker is placed on the
                        // now-playing placeholder.
                        _insertAdorner = new InsertAdorner(
                            true,
                            false,
                            _empyQueueAdornedElement,
                            adornerLayer);
                    }
                }
                else
                {
                    var point = Helper.IsPointInTopHalf(_insertAdorner.AdornedElement, args);
                    _insertAdorner.UpdatePosition(point);
                }

                args.Handled = true;
            };
            attachedUIElement.PreviewDragEnter += (sender, args) => { args.Handled = true; };
            // Removing the marker here lets the next DragOver build a new one against the element
            // then under the pointer.
            attachedUIElement.PreviewDragLeave += (sender, args) =>
            {
                DetachAdorners();
                args.Handled = true;
            };
        }

        private static UIElement GetItemContainer(ItemsControl itemsControl, DragEventArgs args)
        {
            itemsControl.InputHitTest(args.GetPosition(itemsControl));
            var itemContainer =
                Helper.GetItemContainerFromPoint(itemsControl, itemsControl, args.GetPosition(itemsControl));

            if (itemContainer == null)
            {
                // When the pointer is between items, it snaps to the first item if it is left of
                // the gap (50 px unless ActiveQueueItemsControl supplies one), otherwise to the
                // last item.
                var gapToFirstItem = (itemsControl as ActiveQueueItemsControl)?.GapToFirstItem ?? 50d;

                if (args.GetPosition(itemsControl).X < gapToFirstItem)
                {
                    itemContainer = Helper.GetItemContainerFromItemIndex(itemsControl, 0);
                }
                else
                {
                    itemContainer = Helper.GetItemContainerFromItemIndex(itemsControl, itemsControl.Items.Count - 1);
                }
            }

            return itemContainer;
        }

        private static void DetachAdorners()
        {
            if (_insertAdorner != null)
            {
                _insertAdorner.Destroy();
                _insertAdorner = null;
            }
        }

        /// <summary>
        /// Top half gives the item's own index; bottom half gives index + 1. Example: lower half of
        /// item 2 gives 3. With no container, the item is appended at Items.Count.
        /// </summary>
        private static int FindInsertionIndex(ItemsControl itemsControl, DragEventArgs e)
        {
            var itemContainer = GetItemContainer(itemsControl, e);

            if (itemContainer != null)
            {
                var index = itemsControl.ItemContainerGenerator.IndexFromContainer(itemContainer);
                if (Helper.IsPointInTopHalf(itemContainer, e))
                {
                    return index;
                }

                return index + 1;
            }

            return itemsControl.Items.Count;
        }
    }
}
