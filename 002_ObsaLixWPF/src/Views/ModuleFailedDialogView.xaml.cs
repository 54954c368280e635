/*
 * Code-behind for a dialog view that focuses its cancel button on first load and maps Escape to
 * that button's command. The key handler and the unload handler capture each other through locals
 * and are removed together when the view unloads. The Loaded handler removes itself after its
 * single run.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ModuleFailedDialogView.xaml
    /// </summary>
    public partial class ModuleFailedDialogView : BasePageView
    {
        public ModuleFailedDialogView()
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
                    // The unload handler only calls the cleanup delegate, which also removes this
                    // handler.
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    // Only Escape triggers cancel; other keys leave the event untouched.
                    if (args.Key == Key.Escape)
                    {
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

            // Detaching last means all the wiring above is done before the handler is gone.
            this.Loaded -= this.View_Loaded;
        }
    }
}
