/*
 * Results of the edit queue item dialog: update or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum EditQueueItemDialogButtons
	{
		Update,
		Cancel
	}
}
