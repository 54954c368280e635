/*
 * The single result a progress dialog reports: closed.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum ProgressDialogResults
    {
		Closed
    }
}
