/*
 * Results of the add or edit IP stream dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum AddEditIPStreamDialogButtons
    {
		Accepted,
		Cancel
	}
}
