namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for DeleteAllItemsDialogView.xaml
    /// </summary>
    public partial class DeleteAllItemsDialogView :
        BasePageView
    {
        public DeleteAllItemsDialogView()
        {
            this.InitializeComponent();
            this.Loaded += View_Loaded;
        }

        /// <summary>
        /// Sets the initial focus and routes the Escape key to the cancel command once the control has been loaded.
        /// </summary>
        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the view is re-attached to the tree, so
            // unsubscribing first keeps the setup from running twice.
            this.Loaded -= this.View_Loaded;
            this.CancelButton.Focus();

            // Declared as null first so the cleanup lambda can capture the variable before the
            // handler is assigned.
            RoutedEventHandler unloadedHandler = null;

            KeyEventHandler escapeKeyHandler = null;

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
        }
    }
}
