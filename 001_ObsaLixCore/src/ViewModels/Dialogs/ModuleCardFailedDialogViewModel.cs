/*
 * Backs the dialog for a failed module card, with reboot, restart and dismiss choices. Create must
 * be called first: it stores the card that Message reads and labels the buttons with the card's
 * full name. Every command reports usage with the card formatted through String.Format, which
 * yields an empty string for a null card, then completes the dialog with the matching
 * ModuleCardFailedDialogButtons value.
 */
using System;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ModuleCardFailedDialogViewModel : BaseDialogViewModel<ModuleCardFailedDialogButtons>
    {
        public Card Card { get; private set; }

        public string Message
        {
            get { return Card.StatusMessage; }
        }

        public void Create(Card card) 
        {
            Card = card;
            // The title and labels are built once here; later changes to the card's name do not
            // reach them.
            Title = "Module failed (" + Card.FullName + ")";

            Settings.AffirmativeButtonText = "Reboot " + Card.FullName + " module";
            Settings.FirstAuxiliaryButtonText = "Restart device";
            Settings.NegativeButtonText = "Dismiss";
        }

        [MvxCommand("RebootModule")]
        public void RebootModule()
        {
            UsageReporting.ReportUsage("ModuleCardFailedDialogViewModel_RebootModule", String.Format("{0}", Card));

            Completed(ModuleCardFailedDialogButtons.RebootModule);
        }

        [MvxCommand("RestartDevice")]
        public void RestartDevice()
        {
            UsageReporting.ReportUsage("ModuleCardFailedDialogViewModel_RestartDevice", String.Format("{0}", Card));

            Completed(ModuleCardFailedDialogButtons.RestartDevice);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("ModuleCardFailedDialogViewModel_Cancel", String.Format("{0}", Card));

            Completed(ModuleCardFailedDialogButtons.Dismiss);
        }
    }
}
