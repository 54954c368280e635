/*
 * Results of the factory reset dialog: reset or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum FactoryResetDialogButtons
	{
		Reset,
		Cancel
	}
}
