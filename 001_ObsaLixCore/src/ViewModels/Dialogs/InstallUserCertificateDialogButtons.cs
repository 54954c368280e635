/*
 * Results of the install user certificate dialog: close or cancel.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum InstallUserCertificateDialogButtons
    {
		Close,
		Cancel
	}
}
