/*
 * The only result of the manage playlist dialog: close.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum ManagePlaylistDialogButtons
	{
		Close
	}
}
