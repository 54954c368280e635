/*
 * Wires keyboard handling into a conflict dialog page: on load the Cancel button takes focus,
 * Escape runs its command, and the handlers detach on unload.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObsaLix.Core;

namespace ObsaLix.WPF.Views
{
    public partial class WindowBackPlaneTypeConflictDialogView : BasePageView
    {
        public WindowBackPlaneTypeConflictDialogView()
        {
            InitializeComponent();
            Loaded += View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            // Focus inside the page lets key presses bubble up to its KeyDown handler.
            CancelButton.Focus();

            Action cleanUpHandlers = () =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
            };

            // The unload handler also removes itself, so nothing stays attached after the page
            // leaves the tree.
            unloadedHandler = (s, args) => cleanUpHandlers();
            escapeKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    CancelButton.Command.Execute(null);
                }
            };

            Unloaded += unloadedHandler;
            KeyDown += escapeKeyHandler;
            Loaded -= View_Loaded;
        }
    }
}
