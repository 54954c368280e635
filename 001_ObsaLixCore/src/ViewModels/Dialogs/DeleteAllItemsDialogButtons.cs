/*
 * Results of the delete all items dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum DeleteAllItemsDialogButtons
    {
		Accepted,
		Cancel
    }
}
