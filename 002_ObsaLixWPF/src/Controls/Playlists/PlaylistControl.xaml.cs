/*
 * Code-behind for a playlist user control that exposes a ContainerParent dependency property and,
 * when the left button is released over its list box, selects the item whose context-menu element
 * was clicked.
 */
using MvvmCross.Platform;

using MvvmCross.Core.ViewModels;
using MvvmCross.Wpf.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace ObsaLix.WPF.Controls.Playlists
{
    /// <summary>
    /// Interaction logic for PlaylistControl.xaml
    /// </summary>
    public partial class PlaylistControl : UserControl
    {

        /// <summary>
        /// The metadata sets no default value, so ContainerParent reads null until the host assigns
        /// an element.
        /// </summary>
        public static readonly DependencyProperty ContainerParentProperty =
            DependencyProperty.Register("ContainerParent",
                                            typeof(UIElement),
                                            typeof(PlaylistControl),
                                            new PropertyMetadata());

        public UIElement ContainerParent
        {
            get { return (UIElement)GetValue(ContainerParentProperty); }
            set { SetValue(ContainerParentProperty, value); }
        }

        public PlaylistControl()
        {
            InitializeComponent();
        }

        private void ListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBox)
            {
                // ContainerFromElement walks up from the clicked element to the ListBoxItem
                // holding it, giving null for clicks on empty list space.
                var target = ItemsControl.ContainerFromElement((ListBox)sender, e.OriginalSource as DependencyObject) as ListBoxItem;
                if (target != null)
                {
                    // Only an element named PlaylistItemContextMenu forces selection, and
                    // e.Handled stays unset, so every click still reaches the normal ListBox
                    // handling.
                    if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name == "PlaylistItemContextMenu")
                    {
                        //Ignore the Context Menu Item so it is selected
                        target.IsSelected = true;
                    }

                }
            }
        }

    }
}
