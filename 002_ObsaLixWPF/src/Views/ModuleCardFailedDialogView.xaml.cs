namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ModuleCardFailedDialogView.xaml
    /// </summary>
    public partial class ModuleCardFailedDialogView :
        BasePageView
    {
        public ModuleCardFailedDialogView()
        {
            this.InitializeComponent();
            this.Loaded += View_Loaded;
        }

        /// <summary>
        /// Sets the initial focus and routes the Escape key to the cancel command once the control has been loaded.
        /// </summary>
        void View_Loaded(object sender, RoutedEventArgs e)
        {
            RoutedEventHandler unloadedHandler = null;

            KeyEventHandler escapeKeyHandler = null;

            // Focus starts on Cancel, not on Reboot Module or Restart Device, so pressing Enter at
            // once does not act on the hardware.
            this.CancelButton.Focus();

            // Unloaded removes both handlers, so Escape stops reaching the cancel command once the
            // view leaves the tree.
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
                    // This runs the bound command directly, bypassing CanExecute, so Escape
                    // cancels even when the button is disabled.
                    this.CancelButton.Command.Execute(null);
                }
            };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;

            // Unsubscribing at the end still keeps this setup to the first load only.
            this.Loaded -= this.View_Loaded;
        }
    }
}
