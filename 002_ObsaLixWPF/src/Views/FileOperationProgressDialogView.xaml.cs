/*
 * Keeps keyboard input from bubbling out of the progress view. Every KeyDown that reaches it is
 * marked handled, and focus moves to FocusControl on load.
 */
namespace ObsaLix.WPF.Views
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FileOperationProgressDialogView.xaml
    /// </summary>
    public partial class FileOperationProgressDialogView :
        BasePageView
    {
        public FileOperationProgressDialogView()
        {
            this.InitializeComponent();
            this.KeyDown += this.ProgressDialogView_KeyDown;
            this.Loaded += this.ProgressDialogView_Loaded;
            this.Unloaded += this.ProgressDialogView_Unloaded;
        }

        /// <summary>
        /// Detaches all three handlers, including this one, so the view stops reacting once it is
        /// unloaded.
        /// </summary>
        private void ProgressDialogView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.KeyDown -= this.ProgressDialogView_KeyDown;
            this.Loaded -= this.ProgressDialogView_Loaded;
            this.Unloaded -= this.ProgressDialogView_Unloaded;
        }

        private void ProgressDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            this.FocusControl.Focus();
        }

        /// <summary>
        /// Marking the event handled stops it from reaching ancestor handlers that do not ask for
        /// handled events.
        /// </summary>
        private void ProgressDialogView_KeyDown(object sender, KeyEventArgs e)
        {
            // Cancel any keydown events.

            e.Handled = true;
        }
    }
}
