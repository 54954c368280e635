/*
 * Results of the find Encoder100 dialog: accept or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum FindEncoder100DialogButtons
	{
		Accepted,
		Cancel
	}
}
