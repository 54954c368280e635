/*
 * Wraps the WPF file dialogs, an Xceed message box and in-window dialogs for view models. Every
 * in-window dialog follows the same path: CreateDialogView builds a DialogView over the main
 * window's MainView with a body resolved from MvvmCross's view registry, the dialog is shown, the
 * code waits for the view model to report completion, and then the dialog is hidden. Progress
 * dialogs run the same path without the caller waiting.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Xceed.Wpf.Toolkit;
using ObsaLix.Core.Extensions;
using ObsaLix.WPF.Views;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.WPF.Views.Dialogs;
using Microsoft.Win32;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace ObsaLix.WPF.Services
{
    public class InteractionService : IInteractionService
    {
        public bool TrySelectSingleFileLoad(ref string filename, string initialDirectory, string title, string filter = "")
        {
            // The dialog's FileName gets only the name part of filename. When initialDirectory is
            // exactly "" and filename is not, the folder comes from filename instead, so "" with
            // "C:\data\a.txt" opens in "C:\data". A null initialDirectory is passed through
            // unchanged.
            var dlg = new OpenFileDialog
            {
                Title = title,
                Multiselect = false,
                CheckFileExists = true,
                InitialDirectory = initialDirectory == "" && filename != "" ? Path.GetDirectoryName(filename) : initialDirectory,
                Filter = filter,
                FileName = Path.GetFileName(filename)
            };

            // ShowDialog returns a nullable bool. Only true counts as a selection, so a cancelled
            // or closed dialog leaves filename untouched and returns false.
            if (dlg.ShowDialog() == true)
            {
                filename = dlg.FileName;
                return true;
            }

            return false;
        }

        public bool TrySelectSingleFileSave(ref string filename, string initialDirectory, string title, string filter = "")
        {
            var dlg = new SaveFileDialog
            {
                Title = title,
                InitialDirectory = initialDirectory == "" && filename != "" ? Path.GetDirectoryName(filename) : initialDirectory,
                Filter = filter,
                FileName = Path.GetFileName(filename)
            };

            if (dlg.ShowDialog() == true)
            {
                filename = dlg.FileName;
                return true;
            }

            return false;
        }

        public bool ConfirmDialogBox(string title, string message)
        {
            var messageBoxResult = Xceed.Wpf.Toolkit.MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Any result other than Yes, including closing the box, is treated as No.
            var doIt = false;

            if (messageBoxResult == MessageBoxResult.Yes)
                doIt = true;

            return doIt;
        }

        public async Task<TResult> ShowDialogAsync<TResult>(BaseDialogViewModel<TResult> viewmodel) 
            where TResult:struct
        {
            var dv = CreateDialogView(viewmodel);
            await dv.ShowDialogAsync();
            // The dialog stays visible until the view model signals completion, and is hidden only
            // after that.
            var result = await viewmodel.WaitForCompletionAsync();
            await dv.HideDialogAsync();

            return result;
        }

        public void ShowProgressDialog(ProgressDialogViewModel viewmodel)
        {
            // Returns at once. The dialog closes itself when the view model completes.
            ShowProgressDialogAsync(viewmodel).Forget();
        }

        private async Task ShowProgressDialogAsync(ProgressDialogViewModel viewmodel)
        {
            var dv = CreateDialogView(viewmodel);

            await dv.ShowDialogAsync();

            await viewmodel.WaitForCompletionAsync();

            await dv.HideDialogAsync();
       }

        public async Task<MessageDialogButtons> ShowMessageDialogAsync(string title, string message, MessageDialogOptions buttonOptions,
                                                        DialogSettings settings = null)
        {
            settings = settings ?? new DialogSettings();
            var viewmodel = ObjectCreator.Create<MessageDialogViewModel>();
            viewmodel.Settings = settings;
            viewmodel.Message = message;
            viewmodel.Title = title;
            var dv = CreateDialogView(viewmodel);
            // The button choice goes to both the view model and the view. The cast needs the view
            // registered for MessageDialogViewModel to be a MessageDialogView.
            viewmodel.ButtonOptions = buttonOptions;
            (dv.DialogBody as MessageDialogView).ButtonOption = buttonOptions;

            await dv.ShowDialogAsync();

            var result = await viewmodel.WaitForCompletionAsync();

            await dv.HideDialogAsync();

            return result;
        }

        private static DialogView CreateDialogView(BaseDialogViewModel viewmodel)
        {
            // Needs the application's main window to be a MainWindow whose Content is a MainView,
            // which hosts the dialog.
            var dv = new DialogView((Application.Current.MainWindow as MainWindow).Content as MainView, viewmodel);
            // The body's view type is looked up from the view model's runtime type, not its
            // declared type.
            var viewType = Mvx.Resolve<IMvxViewsContainer>().GetViewType(viewmodel.GetType());
            var view = ObjectCreator.Create(viewType);
            // The body is DialogView's logical child, so it would inherit the main view's DataContext.
            ((FrameworkElement)view).DataContext = viewmodel;
            dv.DialogBody = view;

            return dv;
        }
    }
}
