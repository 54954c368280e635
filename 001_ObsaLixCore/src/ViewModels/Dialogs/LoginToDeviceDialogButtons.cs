/*
 * Results of the device login dialog: log in or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum LoginToDeviceDialogButtons
	{
		Login,
		Cancel
	}
}
