/*
 * Results of the save queue as playlist dialog: save or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum SaveQueueAsPlaylistDialogButtons
    {
		Save,
		Cancel
    }
}
