using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// Searches of the visual tree by type and by element name.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// The nearest visual ancestor of type T with the given Name, or null.
        /// </summary>
        public static T FindParentByName<T>(DependencyObject child, string name) where T : FrameworkElement
        {
            var parent = child.FindVisualParent<T>();
            while (parent != null && parent.Name != name)
            {
                parent = parent.FindVisualParent<T>();
            }
            return parent;
        }

        /// <summary>
        /// The first visual descendant of type T with the given Name (depth first), or null.
        /// </summary>
        public static T FindChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            if (parent == null)
            {
                return null;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match && match.Name == name)
                {
                    return match;
                }

                var found = FindChildByName<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Every visual descendant of type T. The search looks inside a match only when
        /// searchInsideMatches is true, so with false an item's own parts are not returned.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(DependencyObject parent, bool searchInsideMatches) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                {
                    yield return match;
                    if (!searchInsideMatches)
                    {
                        continue;
                    }
                }

                foreach (var descendant in FindChildren<T>(child, searchInsideMatches))
                {
                    yield return descendant;
                }
            }
        }
    }
}
