/*
 * Code-behind for a dialog view. It focuses FocusControl when loaded, marks every key press as
 * handled, and removes all three of its event handlers when it unloads.
 */
using MvvmCross.Wpf.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObsaLix.WPF.Views
{
    public partial class InstallUserCertificateDialogView : BasePageView
    {
        public InstallUserCertificateDialogView()
        {
            this.InitializeComponent();
            this.KeyDown    += ProgressDialogView_KeyDown;
            this.Loaded     += ProgressDialogView_Loaded;
            this.Unloaded   += ProgressDialogView_Unloaded;
        }

        private void ProgressDialogView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.KeyDown    -= ProgressDialogView_KeyDown;
            this.Loaded     -= ProgressDialogView_Loaded;
            this.Unloaded   -= ProgressDialogView_Unloaded;
        }

        private void ProgressDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            FocusControl.Focus();
        }

        private void ProgressDialogView_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking each KeyDown as handled stops ordinary handlers on parent elements from
            // receiving it, so keys pressed in the dialog go no further up the tree.
            e.Handled   = true;
        }
    }
}
