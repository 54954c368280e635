/*
 * Code-behind for a message dialog whose visible buttons follow a MessageDialogOptions value held
 * in a dependency property. SetButtonState applies that value both when the property changes and
 * when the view loads. On load the view focuses the affirmative button for the Affirmative option
 * and the negative button for every other value. It also makes Escape run the negative button's
 * command and removes that key handler on unload.
 */
using System.Windows;
using System.Windows.Input;
using MvvmCross.Wpf.Views;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.WPF.Views
{
    public partial class MessageDialogView : BasePageView
    {
        /// <summary>
        /// The value defaults to Affirmative, and the change callback re-applies button visibility
        /// whenever the value is set to something different.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register("ButtonStyle", typeof(MessageDialogOptions), typeof(MessageDialogView), new PropertyMetadata(MessageDialogOptions.Affirmative, (s, e) =>
        {
            ((MessageDialogView)s).SetButtonState();
        }));

        public MessageDialogView()
        {
            InitializeComponent();
            Loaded += View_Loaded;
        }

        public MessageDialogOptions ButtonOption
        {
            get { return (MessageDialogOptions)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        /// <summary>
        /// Visibility is first reset to a baseline where only the affirmative button shows, and
        /// each case then turns extra buttons on, so values without a case keep the baseline. For
        /// example, AffirmativeAndNegativeAndDoubleAuxiliary leaves the affirmative, negative and
        /// both auxiliary buttons visible.
        /// </summary>
        private void SetButtonState()
        {
            DestructiveAffirmativeButton.Visibility = Visibility.Collapsed;
            AffirmativeButton.Visibility = Visibility.Visible;
            NegativeButton.Visibility = Visibility.Collapsed;
            FirstAuxiliaryButton.Visibility = Visibility.Collapsed;
            SecondAuxiliaryButton.Visibility = Visibility.Collapsed;

            switch (ButtonOption)
            {
                case MessageDialogOptions.DestructiveAffirmativeAndNegative:
                    // The destructive variant replaces the affirmative button rather than adding
                    // to it.
                    DestructiveAffirmativeButton.Visibility = Visibility.Visible;
                    AffirmativeButton.Visibility = Visibility.Collapsed;
                    NegativeButton.Visibility = Visibility.Visible;
                    break;
                case MessageDialogOptions.AffirmativeAndNegative:
                    NegativeButton.Visibility = Visibility.Visible;
                    break;
                case MessageDialogOptions.AffirmativeAndNegativeAndSingleAuxiliary:
                    NegativeButton.Visibility = Visibility.Visible;
                    FirstAuxiliaryButton.Visibility = Visibility.Visible;
                    break;
                case MessageDialogOptions.AffirmativeAndNegativeAndDoubleAuxiliary:
                    NegativeButton.Visibility = Visibility.Visible;
                    FirstAuxiliaryButton.Visibility = Visibility.Visible;
                    SecondAuxiliaryButton.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // This call is needed because the property callback does not fire while the value is
            // still the default Affirmative.
            SetButtonState();

            if (ButtonOption == MessageDialogOptions.Affirmative)
            {
                AffirmativeButton.Focus();
            }
            else
            {
                NegativeButton.Focus();
            }

            // These are null first so the cleanup action captures the variables and removes the
            // same delegate instances later.
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            var cleanUpHandlers = new System.Action(() =>
            {
                Unloaded -= unloadedHandler;
                KeyDown -= escapeKeyHandler;
            });

            unloadedHandler = (s, args) => cleanUpHandlers();
            escapeKeyHandler = (s, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    // Escaping is equal to doing a negative action
                    NegativeButton.Command.Execute(null);
                }
            };

            KeyDown += escapeKeyHandler;
            Unloaded += unloadedHandler;

            // Because the handler removes itself, this setup runs only on the first Loaded event.
            Loaded -= View_Loaded;
        }
    }
}
