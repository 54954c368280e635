/*
 * Keeps the wall canvas adorners of this item current. On load it subscribes to the item's
 * property changes and asks the enclosing CanvasControl to update its adorners, and on unload it
 * unsubscribes. A change to IsSelected or ShowEdgeBlendControl triggers the same update, queued on
 * the dispatcher.
 */
using ObsaLix.WPF.Helpers;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Wall
{
    /// <summary>
    /// An item on the wall canvas; its DataContext is the EditorItem it shows.
    /// </summary>
    public partial class EditorItemControl : UserControl
    {
        public EditorItemControl()
        {
            InitializeComponent();

            // The handler is attached in Loaded and removed in Unloaded, so it only reacts to its
            // item while the control is in the visual tree.
            this.Loaded += EditorItemControl_Loaded;
            this.Unloaded += EditorItemControl_Unloaded;
        }

        private void EditorItemControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is INotifyPropertyChanged item)
            {
                item.PropertyChanged += EditorItem_PropertyChanged;
            }

            UpdateAdorners();
        }

        private void EditorItemControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is INotifyPropertyChanged item)
            {
                item.PropertyChanged -= EditorItem_PropertyChanged;
            }
        }

        private void EditorItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selection adds or removes the resize and rotate thumbs; edge-blend mode the arrows.
            if (e.PropertyName == "IsSelected" || e.PropertyName == "ShowEdgeBlendControl")
            {
                // Queued, so the adorner update runs after the current property change
                // notification has finished.
                Dispatcher.InvokeAsync(UpdateAdorners);
            }
        }

        private void UpdateAdorners()
        {
            // Does nothing when the control has no CanvasControl ancestor.
            UIHelper.FindVisualParent<CanvasControl>(this)?.UpdateAdorners(this);
        }
    }
}
