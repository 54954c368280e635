/*
 * A yes/no exit prompt. Start relabels the base dialog's two buttons, and each command logs a
 * usage event and then completes the dialog with the matching button value, which releases any
 * caller awaiting its result.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class ApplicationExitDialogViewModel : BaseDialogViewModel<ApplicationExitDialogButtons> {



        public override void Start() {
            base.Start();
            Title = "Close ObsaLix";
            Settings.AffirmativeButtonText = "Close Now";
            Settings.NegativeButtonText = "Continue Working";
        }

        [MvxCommand("Close")]
        public void Close() {
            UsageReporting.ReportUsage("ApplicationExitDialog_Close", "");
            Completed(ApplicationExitDialogButtons.Close);
        }

        [MvxCommand("Cancel")]
        public void Cancel() {
            UsageReporting.ReportUsage("ApplicationExitDialog_Cancel", "");
            Completed(ApplicationExitDialogButtons.Cancel);
        }
    }

}
