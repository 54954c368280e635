/*
 * Gives a dialog page keyboard handling: once loaded, the Cancel button takes focus and Escape
 * runs its command, and the key hook is removed when the page unloads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObsaLix.Core;

namespace ObsaLix.WPF.Views
{
    public partial class ChangeBackplaneTypeDialogView : BasePageView
    {
        public ChangeBackplaneTypeDialogView()
        {
            InitializeComponent();
            Loaded += View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Declared as null first so the clean-up lambda can capture these variables before the
            // handlers exist.
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            CancelButton.Focus();

            Action cleanUpHandlers = () =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
            };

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
            // Unsubscribing makes this setup run only once, even if Loaded fires again.
            Loaded -= View_Loaded;
        }
    }
}
