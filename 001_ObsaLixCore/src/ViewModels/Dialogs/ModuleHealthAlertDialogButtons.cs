/*
 * The only choice in the module health alert dialog: dismiss.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum ModuleHealthAlertDialogButtons
	{
		Dismiss
	}
}
