/*
 * Backs the dialog shown when a module fails to boot. Create stores the card, builds the title and
 * button labels from its full name, and must run before Message is read, since Message
 * dereferences Card. Each of the three commands reports usage with the card's string form and
 * finishes the dialog with its own button value, leaving any action to whoever reads the result.
 */
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;
using System;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ModuleBootFailedDialogViewModel : BaseDialogViewModel<ModuleBootFailedDialogButtons>
    {
        public Card Card { get; private set; }

        public string Message
        {
            // Text comes live from the card, so it reflects the status at the time it is read.
            get { return Card.StatusMessage; }
        }

        public void Create(Card card)
        {
            Card = card;
            Title = "Module failed (" + Card.FullName + ")";

            Settings.AffirmativeButtonText = "Reboot " + Card.FullName + " module";
            Settings.FirstAuxiliaryButtonText = "Restart device";
            Settings.NegativeButtonText = "Dismiss";
        }

        [MvxCommand("RebootModule")]
        public void RebootModule()
        {
            UsageReporting.ReportUsage("ModuleBootFailedDialogViewModel_RebootModule", String.Format("{0}", Card));

            Completed(ModuleBootFailedDialogButtons.RebootModule);
        }

        [MvxCommand("RestartDevice")]
        public void RestartDevice()
        {
            UsageReporting.ReportUsage("ModuleBootFailedDialogViewModel_RestartDevice", String.Format("{0}", Card));

            Completed(ModuleBootFailedDialogButtons.RestartDevice);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("ModuleBootFailedDialogViewModel_Cancel", String.Format("{0}", Card));

            Completed(ModuleBootFailedDialogButtons.Dismiss);
        }
    }
}
