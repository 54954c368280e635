/*
 * When first loaded, this focuses the playlist name box with the caret at its end. Escape then
 * triggers the cancel button's command until the view is unloaded.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SaveQueueAsPlaylistDialogView.xaml
    /// </summary>
    public partial class SaveQueueAsPlaylistDialogView :
        BasePageView
    {
        public SaveQueueAsPlaylistDialogView()
        {
            this.InitializeComponent();
            this.Loaded += View_Loaded;
        }

        /// <summary>
        /// Sets the initial focus and routes the Escape key to the cancel command once the control has been loaded.
        /// </summary>
        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here keeps a repeated Loaded event from adding a second Escape
            // handler.
            this.Loaded -= this.View_Loaded;
            this.Name_PART.Focus();
            this.Name_PART.SelectionStart = this.Name_PART.Text.Length;

            RoutedEventHandler unloadedHandler = null;

            KeyEventHandler escapeKeyHandler = null;

            // Runs on Unloaded and detaches both handlers, including the one that called it.
            Action cleanUpHandlers = () =>
            {
                this.Unloaded -= unloadedHandler;
                this.KeyDown -= escapeKeyHandler;
            };

            unloadedHandler = (s, args) => cleanUpHandlers();

            escapeKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    // Runs the command with a null parameter whenever Escape bubbles up from any
                    // focused child of the view.
                    this.CancelButton.Command.Execute(null);
                }
            };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;
        }
    }
}
