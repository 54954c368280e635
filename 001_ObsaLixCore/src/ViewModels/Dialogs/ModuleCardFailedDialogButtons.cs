/*
 * Choices after a module card failure: reboot the module, restart the device, or dismiss.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
	public enum ModuleCardFailedDialogButtons
	{
		RebootModule,
		RestartDevice,
		Dismiss
	}
}
