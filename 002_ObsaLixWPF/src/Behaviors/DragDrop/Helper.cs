using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaLix.WPF.Behaviors.DragDrop
{
    /// <summary>
    /// Finds the item containers and data items of an ItemsControl under a point.
    /// </summary>
    public static class Helper
    {
        public static bool IsPointInTopHalf(UIElement element, DragEventArgs e)
        {
            return e.GetPosition(element).Y < element.RenderSize.Height / 2;
        }

        public static UIElement GetItemContainerFromPoint(ItemsControl itemsControl, Point point)
        {
            return GetItemContainerFromPoint(itemsControl, itemsControl, point);
        }

        /// <summary>
        /// The container of the item under point, given relative to relativeTo; null when the
        /// point is on no item.
        /// </summary>
        public static UIElement GetItemContainerFromPoint(ItemsControl itemsControl, UIElement relativeTo, Point point)
        {
            var hit = itemsControl.InputHitTest(relativeTo.TranslatePoint(point, itemsControl)) as DependencyObject;
            return hit == null ? null : ItemsControl.ContainerFromElement(itemsControl, hit) as UIElement;
        }

        public static UIElement GetItemContainerFromItemIndex(ItemsControl itemsControl, int index)
        {
            return itemsControl.ItemContainerGenerator.ContainerFromIndex(index) as UIElement;
        }

        /// <summary>
        /// The data item under point, or null.
        /// </summary>
        public static object GetDataObjectFromItemsControl(ItemsControl itemsControl, Point point)
        {
            var container = GetItemContainerFromPoint(itemsControl, point);
            if (container == null)
            {
                return null;
            }

            var item = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
            return item == DependencyProperty.UnsetValue ? null : item;
        }
    }
}
