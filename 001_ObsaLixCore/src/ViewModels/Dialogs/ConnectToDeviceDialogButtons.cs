/*
 * Three choices when connecting to a device: read, send or connect.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum ConnectToDeviceDialogButtons
    {
		Read,
		Send,
		Connect
	}
}
