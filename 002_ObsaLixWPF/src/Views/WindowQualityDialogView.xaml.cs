/*
 * Adds keyboard handling to a quality dialog page: on load the OK button takes focus, Escape runs
 * the Cancel button's command and Return runs the OK button's command, and one key handler serves
 * both until the page unloads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObsaLix.Core;

namespace ObsaLix.WPF.Views
{
    public partial class WindowQualityDialogView : BasePageView
    {
        public WindowQualityDialogView()
        {
            InitializeComponent();
            Loaded += WindowQualityDialogView_Loaded;
        }

        private void WindowQualityDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            OKButton.Focus();

            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler keyHandler = null;

            Action cleanUpHandlers = () =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= keyHandler;
            };

            unloadedHandler = (s, args) => cleanUpHandlers();
            // One handler covers both keys, so clean-up has only a single KeyDown subscription to
            // remove; any other key is ignored.
            keyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    CancelButton.Command.Execute(null);
                }
                else if (args.Key == Key.Return)
                {
                    OKButton.Command.Execute(null);
                }
            };

            Unloaded += unloadedHandler;
            KeyDown += keyHandler;
            Loaded -= WindowQualityDialogView_Loaded;
        }
    }
}
