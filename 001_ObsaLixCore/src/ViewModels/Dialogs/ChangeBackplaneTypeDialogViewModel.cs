/*
 * Dialog view model asking whether to change the window configuration. Start sets the title and
 * the button texts, and each command reports usage and then completes the dialog with the matching
 * button value.
 */
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum ChangeBackplaneTypeDialogButtons
    {
        Change,
        Cancel
    }

    public class ChangeBackplaneTypeDialogViewModel : BaseDialogViewModel<ChangeBackplaneTypeDialogButtons>
    {
        public override void Start()
        {
            base.Start();
            Title = "Change Window Configuration";

            Settings.AffirmativeButtonText = "Change now (Requires Restart)";
            Settings.NegativeButtonText = "Leave the same";
        }

        /// <summary>
        /// The MvxCommand name binds this method to the Change button. The async method contains no
        /// await, so it runs synchronously.
        /// </summary>
        [MvxCommand("Change")]
        public async Task ChangeAsync()
        {
            UsageReporting.ReportUsage("ChangeBackplaneTypeDialog_Change", "");
            Completed(ChangeBackplaneTypeDialogButtons.Change);
        }

        [MvxCommand("Cancel")]
        public async Task CancelAsync()
        {
            UsageReporting.ReportUsage("ChangeBackplaneTypeDialog_Cancel", "");
            Completed(ChangeBackplaneTypeDialogButtons.Cancel);
        }
    }
}
