/*
 * A settings page view that focuses its close button once loaded and runs the close command when
 * Escape is pressed. The key and unload handlers are detached together when the view unloads.
 */
#region Using Directives

using ObsaLix.WPF.Views;
using System;
using System.Windows;
using System.Windows.Input;

#endregion

namespace ObsaLix.WPF.Controls.Settings.CardConfiguration {
    public partial class AvipCardSettingsView : BasePageView {
        #region [ PUBLIC - CONSTRUCTORS ] -----------------------------------------------

        public AvipCardSettingsView() {
            InitializeComponent();

            Loaded += View_Loaded;
        }

        #endregion

        #region [ PRIVATE - METHODS ] ---------------------------------------------------

        private void View_Loaded(object sender, RoutedEventArgs e) {
            CloseButton.Focus();

            // Both handlers are declared as null first so the cleanup lambda can remove the same
            // instances that were added.
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;
            Action cleanUpHandlers = () => {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
            };
            unloadedHandler = (s, args) => cleanUpHandlers();
            escapeKeyHandler = (s, args) => {
                if (args.Key == Key.Escape) CloseButton.Command.Execute(null);
            };

            Unloaded += unloadedHandler;
            KeyDown += escapeKeyHandler;

            // Unsubscribing means this setup runs only on the first Loaded event.
            Loaded -= View_Loaded;
        }

        /// <summary>
        /// Leaves the drag-leave event unhandled so it keeps routing.
        /// </summary>
        private void PlayQueue_PART_PreviewDragLeave(object sender, DragEventArgs e) {
            e.Handled = false;
        }

        #endregion
    }
}
