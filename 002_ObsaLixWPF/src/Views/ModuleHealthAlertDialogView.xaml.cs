/*
 * Code-behind for a dialog view that, the first time it loads, focuses the cancel button and makes
 * Escape run that button's command. The Escape and Unloaded subscriptions live in locals captured
 * by lambdas. When the view unloads, a shared cleanup delegate removes both of them.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ModuleHealthAlertDialogView.xaml
    /// </summary>
    public partial class ModuleHealthAlertDialogView : BasePageView
    {
        public ModuleHealthAlertDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.CancelButton.Focus();

            // Declaring the delegates as null before assigning them lets the lambdas refer to one
            // another, including the unload handler removing itself.
            Action cleanUpHandlers = null;
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            unloadedHandler = (s, args) =>
                {
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    if (args.Key == Key.Escape)
                    {
                        // Escape reuses the cancel button's bound command, so dismissing by key
                        // runs the same action as a click.
                        this.CancelButton.Command.Execute(null);
                    }
                };

            cleanUpHandlers = () =>
                {
                    this.Unloaded -= unloadedHandler;
                    this.KeyDown -= escapeKeyHandler;
                };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;

            // The Loaded handler removes itself, so a later Loaded event does not attach the key
            // handlers again.
            this.Loaded -= this.View_Loaded;
        }
    }
}
