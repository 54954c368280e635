/*
 * Routes user interaction through one contract: file pickers, confirmation boxes, typed and
 * message dialogs, and a progress dialog.
 */
using System.Threading.Tasks;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.Services
{
    public interface IInteractionService
    {
		/// <summary>
		/// filename is passed by ref, so the implementation can replace the caller's value with the
		/// chosen path.
		/// </summary>
		bool TrySelectSingleFileLoad(ref string filename, string initialDirectory, string title, string filter = "");

		bool TrySelectSingleFileSave(ref string filename, string initialDirectory, string title, string filter = "");

		bool ConfirmDialogBox(string title, string message);

		/// <summary>
		/// TResult must be a value type, such as the dialog button enums.
		/// </summary>
		Task<TResult> ShowDialogAsync<TResult>(BaseDialogViewModel<TResult> viewmodel)
			where TResult : struct;

		void ShowProgressDialog(ProgressDialogViewModel progressvm);

		Task<MessageDialogButtons> ShowMessageDialogAsync(
			string title, 
			string message, 
			MessageDialogOptions buttonOptions,
			DialogSettings settings = null);
	}
}
