/*
 * Backs the dialog for a failed module that offers to open the module's configuration or dismiss.
 * Create stores the card, which Message and the usage reports read, and sets the title and the two
 * button labels. Each command reports usage and completes the dialog with its own
 * ModuleFailedDialogButtons value.
 */
using System;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ModuleFailedDialogViewModel : BaseDialogViewModel<ModuleFailedDialogButtons>
    {
        public Card Card { get; private set; }

        public string Message
        {
            get { return Card.StatusMessage; }
        }

        public void Create(Card card) 
        {
            Card = card;
            Title = "Module failed (" + Card.FullName + ")";
            
            Settings.AffirmativeButtonText = "Go to module configuration";
            Settings.NegativeButtonText = "Dismiss";
        }

        [MvxCommand("GotoModuleConfiguration")]
        public void GotoModuleConfiguration()
        {
            UsageReporting.ReportUsage("ModuleFailedDialogViewModel_GotoModuleConfiguration", String.Format("{0}", Card));

            Completed(ModuleFailedDialogButtons.GotoModuleConfiguration);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("ModuleFailedDialogViewModel_Cancel", String.Format("{0}", Card));

            Completed(ModuleFailedDialogButtons.Dismiss);
        }
    }
}
