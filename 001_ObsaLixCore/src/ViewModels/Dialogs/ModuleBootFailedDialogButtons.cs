/*
 * Choices after a module boot failure: reboot the module, restart the device, or dismiss.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum ModuleBootFailedDialogButtons
    {
		RebootModule,
		RestartDevice,
		Dismiss
    }
}
