/*
 * Results of the application exit dialog: close or cancel.
 */
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum ApplicationExitDialogButtons
	{
		Close,
		Cancel
	}
}
