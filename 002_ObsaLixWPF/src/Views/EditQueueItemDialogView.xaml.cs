/*
 * Code-behind for a dialog view that focuses the duration field when it first loads. While it
 * stays loaded, an Escape key press runs the cancel button's command. The Escape and Unloaded
 * handlers are attached in the one-time Loaded handler and are removed together on unload.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for EditQueueItemDialogView.xaml
    /// </summary>
    public partial class EditQueueItemDialogView : BasePageView
    {
        public EditQueueItemDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.Duration_PART.Focus();

            Action cleanUpHandlers = null;
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            unloadedHandler = (s, args) =>
                {
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    // Other keys are ignored and left unhandled for the rest of the view.
                    if (args.Key == Key.Escape)
                    {
                        this.CancelButton.Command.Execute(null);
                    }
                };

            // Both subscriptions are dropped in one step, so no Escape handler outlives the view's
            // unload.
            cleanUpHandlers = () =>
                {
                    this.Unloaded -= unloadedHandler;
                    this.KeyDown -= escapeKeyHandler;
                };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;

            // Removing the Loaded handler keeps a later load from adding duplicate key handlers.
            this.Loaded -= this.View_Loaded;
        }
    }
}
