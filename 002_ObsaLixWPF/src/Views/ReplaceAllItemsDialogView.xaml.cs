/*
 * Dialog view that, once loaded, moves focus to the Cancel button and lets the Escape key run that
 * button's command. It removes the key handler again when the view unloads.
 */
using System;
using MvvmCross.Wpf.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObsaLix.WPF.Views
{
    public partial class ReplaceAllItemsDialogView : BasePageView
    {
        public ReplaceAllItemsDialogView()
        {
            this.InitializeComponent();
            this.Loaded     += View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Removed straight away so the setup below runs only on the first load.
            Loaded -= View_Loaded;

            // Ensure the user mistakes don't overwrite the configuration at first sight of the dialog. 
            CancelButton.Focus();

            // Both handlers start as null so the cleanup lambda can refer to them before they are
            // assigned.
            RoutedEventHandler  unloadedHandler = null;
            KeyEventHandler     escapeKeyHandler = null;
            Action              cleanUpHandlers = () =>
            {
                Unloaded    -= unloadedHandler;
                KeyDown     -= escapeKeyHandler;
            };

            unloadedHandler     = (s, args) => cleanUpHandlers();
            escapeKeyHandler    = (s, args) =>
            {
                if (args.Key == Key.Escape)
                    CancelButton.Command.Execute(null);
            };

            Unloaded    += unloadedHandler;
            KeyDown     += escapeKeyHandler;
        }

    }
}
