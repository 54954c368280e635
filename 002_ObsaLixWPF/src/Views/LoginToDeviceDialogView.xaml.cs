/*
 * Code-behind for the device login dialog. On first load it focuses the username box if that box
 * is empty, and the password box otherwise. It then makes Enter in the password box run the login
 * button's command and Escape anywhere in the view run the cancel button's command. Both key
 * handlers are detached when the view unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MvvmCross.Platform;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Wpf.Views;

namespace ObsaLix.WPF.Views
{
    public partial class LoginToDeviceDialogView : BasePageView
    {
        public LoginToDeviceDialogView()
        {
            InitializeComponent();
            Loaded += LoginToDeviceDialogView_Loaded;
        }

        private void LoginToDeviceDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(UsernameBox.Text))
            {
                UsernameBox.Focus();
            }
            else
            {
                PasswordBox.Focus();
            }

            // These are declared as null first so the cleanup action can capture the variables and
            // later remove the exact delegates assigned below.
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;
            KeyEventHandler loginKeyHandler = null;

            var cleanUpHandlers = new System.Action(() =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
                PasswordBox.KeyDown -= loginKeyHandler;
            });

            unloadedHandler = (s, args) => cleanUpHandlers();
            escapeKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    CancelButton.Command.Execute(null);
                }
            };
            loginKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Enter)
                {
                    // The current modifier keys, such as Shift or Ctrl, are passed as the command
                    // parameter.
                    LoginButton.Command.Execute(Keyboard.Modifiers);
                }
            };

            Unloaded += unloadedHandler;
            // The password never goes through a binding; each change is handed to the view model.
            PasswordBox.PasswordChanged += (s, args) => ((LoginToDeviceDialogViewModel)DataContext).Password = PasswordBox.Password;
            PasswordBox.KeyDown += loginKeyHandler;
            KeyDown += escapeKeyHandler;

            // Because the handler detaches itself, this setup runs only on the first Loaded event.
            Loaded -= LoginToDeviceDialogView_Loaded;
        }
    }
}
