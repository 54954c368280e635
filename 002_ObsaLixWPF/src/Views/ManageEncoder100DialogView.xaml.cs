/*
 * After loading, this wires Escape to the close button's command and removes that wiring when the
 * view unloads. It sets no initial focus.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ManageEncoder100DialogView.xaml
    /// </summary>
    public partial class ManageEncoder100DialogView :
        BasePageView
    {
        public ManageEncoder100DialogView()
        {
            this.InitializeComponent();
            this.Loaded += View_Loaded;
        }

        /// <summary>
        /// Routes the Escape key to the close command once the control has been loaded.
        /// </summary>
        void View_Loaded(object sender, RoutedEventArgs e)
        {
            RoutedEventHandler unloadedHandler = null;

            KeyEventHandler escapeKeyHandler = null;

            // Captures both handler variables, which are assigned below, and detaches them on
            // unload.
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
                    this.CloseButton.Command.Execute(null);
                }
            };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;

            // The Loaded handler is removed last rather than first; either way, the setup runs
            // only on the first Loaded event.
            this.Loaded -= this.View_Loaded;
        }
    }
}
