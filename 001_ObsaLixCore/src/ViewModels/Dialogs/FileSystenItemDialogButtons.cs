/*
 * Results of the file system item dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum FileSystenItemDialogButtons
	{
		Accepted,
		Cancel
	}
}
