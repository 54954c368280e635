/*
 * Results of the add or edit playlist dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum AddEditPlaylistDialogButtons
	{
		Accepted,
		Cancel
	}
}
