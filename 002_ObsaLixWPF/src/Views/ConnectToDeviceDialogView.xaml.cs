/*
 * Code-behind for a dialog view that moves keyboard focus to FocusControl the first time it loads,
 * then detaches that Loaded handler so later loads leave focus alone.
 */
namespace ObsaLix.WPF.Views
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for ConnectToDeviceDialogView.xaml
    /// </summary>
    public partial class ConnectToDeviceDialogView : BasePageView
    {
        public ConnectToDeviceDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.ConnectToDeviceDialogView_Loaded;
        }

        private void ConnectToDeviceDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            this.FocusControl.Focus();
            this.Loaded -= this.ConnectToDeviceDialogView_Loaded;
        }
    }
}
