/*
 * Code-behind for a dialog view that gives keyboard focus to its cancel button on first load.
 * Escape then runs that button's command until the view unloads. The Escape and Unloaded handlers
 * are attached inside the one-time Loaded handler and removed together through a shared cleanup
 * delegate.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ModuleBootFailedDialogView.xaml
    /// </summary>
    public partial class ModuleBootFailedDialogView : BasePageView
    {
        public ModuleBootFailedDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.CancelButton.Focus();

            Action cleanUpHandlers = null;
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            unloadedHandler = (s, args) =>
                {
                    // Unloading releases both subscriptions, so the view stops reacting to keys
                    // once it leaves the tree.
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    if (args.Key == Key.Escape)
                    {
                        // Execute is called with a null parameter and without first checking
                        // CanExecute.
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

            // The Loaded handler removes itself, so this setup is done only once per instance.
            this.Loaded -= this.View_Loaded;
        }
    }
}
