using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObsaLix.WPF.Controls {
    /// <summary>
    /// Interaction logic for AddableControl.xaml
    /// </summary>
    public partial class AddableControl : System.Windows.Controls.UserControl {
        public AddableControl() {
            InitializeComponent();
        }

        Point initialMousePos;

        // when left mouse down on the user control, save the position
        // this is to prevent a bug where clicking would trigger a drag/drop
        private void PrevMouseDown(object sender, MouseButtonEventArgs e) {
            // Only a single click records a start point. A double click keeps the earlier point.
            if (e.ClickCount == 1) {
                // store mouse position
                initialMousePos = e.GetPosition(null);
                // Handling the preview event also stops the bubbling press from reaching ordinary
                // handlers.
                e.Handled = true;
            }
        }

        // mouse move and not yet dragging, have to move a certain amount to start a drag and drop
        private void PrevMouseMove(object sender, MouseEventArgs e) {
            // Every move is marked handled, whether or not a drag starts.
            e.Handled = true;
            Point mousePos = e.GetPosition(null);
            Vector diff = initialMousePos - mousePos;
            if (e.LeftButton == MouseButtonState.Pressed) {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance) {
                    UserControl uc = sender as UserControl;
                    // The payload is the DataContext under the format name "base", which drop
                    // targets must ask for.
                    DataObject dragData = new DataObject("base", uc.DataContext);
                    // DoDragDrop blocks until the drop completes or is cancelled.
                    DragDrop.DoDragDrop(uc, dragData, DragDropEffects.Move);
                }
            }
        }
    }
}
