/*
 * Code-behind for a dialog view that sets up keyboard behaviour once it is first loaded. It
 * focuses the name box and puts the carets of both text boxes at the end of their text. Until the
 * view unloads, pressing Escape runs the cancel button's command. The Escape and Unloaded handlers
 * remove themselves together.
 */
namespace ObsaLix.WPF.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for AddEditIPStreamDialogView.xaml
    /// </summary>
    public partial class AddEditIPStreamDialogView : BasePageView
    {
        public AddEditIPStreamDialogView()
        {
            this.InitializeComponent();
            this.Loaded += this.View_Loaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes this setup run only on the first Loaded event, so no second
            // set of handlers is attached.
            this.Loaded -= this.View_Loaded;
            this.Name_PART.Focus();
            // A SelectionStart equal to the text length puts the caret after the existing text,
            // e.g. 12 for a 12-character name, so typing appends to it.
            this.Name_PART.SelectionStart = this.Name_PART.Text.Length;
            this.URL_PART.SelectionStart = this.URL_PART.Text.Length;

            // The locals start as null so that each lambda can capture the others; cleanUpHandlers
            // is assigned before either handler can run.
            Action cleanUpHandlers = null;
            RoutedEventHandler unloadedHandler = null;
            KeyEventHandler escapeKeyHandler = null;

            unloadedHandler = (s, args) =>
                {
                    cleanUpHandlers();
                };

            escapeKeyHandler = (s, args) =>
                {
                    if (args.Key == Key.Escape)
                    {
                        this.CancelButton.Command.Execute(null);
                    }
                };

            cleanUpHandlers = () =>
                {
                    this.Unloaded -= unloadedHandler;
                    this.KeyDown -= escapeKeyHandler;
                };

            this.Unloaded += unloadedHandler;
            this.KeyDown += escapeKeyHandler;
        }
    }
}
