/*
 * Code-behind for a dialog view that focuses its close button on first load. Escape runs that
 * button's command, and the key and unload handlers are removed together when the view unloads. It
 * also handles PreviewDragLeave on the play-queue element by explicitly leaving the event
 * unhandled.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ManagePlaylistsDialogView.xaml
    /// </summary>
    public partial class ManagePlaylistsDialogView : BasePageView
    {
        public ManagePlaylistsDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            this.CloseButton.Focus();

            Action cleanUpHandlers = null;
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            unloadedHandler = (s, args) =>
                {
                    // Unloading the view triggers the shared cleanup, which also removes this
                    // handler.
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    if (args.Key == Key.Escape)
                    {
                        // Escape goes through the same command the close button is bound to, so it
                        // runs the same close logic as a click.
                        this.CloseButton.Command.Execute(null);
                    }
                };

            cleanUpHandlers = () =>
                {
                    this.Unloaded -= unloadedHandler;
                    this.KeyDown -= escapeKeyHandler;
                };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;

            this.Loaded -= this.View_Loaded;
        }

        private void PlayQueue_PART_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // Keeping Handled false lets the drag-leave event go on routing to any other handlers
            // for it.
            e.Handled = false;
        }
    }
}
