/*
 * Results of the replace all items dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum ReplaceAllItemsDialogButtons
	{
		Accepted,
		Cancel
	}
}
