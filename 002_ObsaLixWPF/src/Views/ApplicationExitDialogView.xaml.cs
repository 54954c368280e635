/*
 * When first loaded, focuses the cancel button and lets Escape run that button's command; the key
 * and unload handlers remove themselves when the view unloads, and the load handler removes
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// Interaction logic for ApplicationExitDialogView.xaml
    /// </summary>
    public partial class ApplicationExitDialogView : BasePageView
    {
        public ApplicationExitDialogView()
        {
            InitializeComponent();

            Loaded += View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CancelButton.Focus();

            // Declared before the lambdas so the unload handler can call it; it is assigned before
            // any handler is attached.
            Action cleanUpHandlers = null;

            RoutedEventHandler unloadedHandler = null;

            unloadedHandler = (s, args) =>
            {
                cleanUpHandlers();
            }; 

            KeyEventHandler escapeKeyHandler = null;

            escapeKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    // Escape runs the cancel button's command with a null parameter.
                    CancelButton.Command.Execute(null);
                }
            };

            cleanUpHandlers = () =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
            };

            Unloaded += unloadedHandler;
            KeyDown += escapeKeyHandler;



            // After this, a later reload neither refocuses nor reattaches the handlers.
            Loaded -= View_Loaded;
        }
    }
}
