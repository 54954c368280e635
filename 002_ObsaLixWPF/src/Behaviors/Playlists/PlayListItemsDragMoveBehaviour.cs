using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.WPF.Behaviors.DragDrop;

namespace ObsaLix.WPF.Behaviors.Playlists
{
    /// <summary>
    /// This behaviours enables moving items in source itemsControl.
    /// Nowplaying and current play item will be moved only if item is selected from lower slit view queue.
    /// </summary>
    public class PlayListItemsDragMoveBehaviour : PlayListItemsDragBehaviour
    {
        public static readonly DependencyProperty CanMoveItemProperty = DependencyProperty.Register("CanMoveItem",
            typeof(bool), typeof(PlayListItemsDragMoveBehaviour), new PropertyMetadata(false));

        /// <summary>
        /// A Move context is accepted by the drop side only on the control whose Guid it carries.
        /// </summary>
        public override PlaylistItemDragBehviour PlaylistItemDragBehviour => PlaylistItemDragBehviour.Move;

        /// <summary>
        /// The preview here depends on CanMoveItem instead of CanDragItem, and DragStarted is
        /// called without the base's _isDragging check.
        /// </summary>
        protected override void OnDragDetected(ItemsControl itemsControl, MouseEventArgs e)
        {
            if (CanMoveItem)
            {
                InitializeDragAdorner(itemsControl, Data.Data, e.GetPosition(itemsControl));
            }

            DragStarted(itemsControl);
        }

        public bool CanMoveItem
        {
            get => (bool) GetValue(CanMoveItemProperty);
            set => SetValue(CanMoveItemProperty, value);
        }
    }
}
