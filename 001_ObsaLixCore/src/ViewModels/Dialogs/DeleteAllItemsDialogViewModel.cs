/*
 * Backs a confirmation dialog for deleting all items: the Accept command is enabled only after the
 * user sets HasConfirmed, and both commands report usage before finishing the dialog with their
 * button value. The three message strings are plain properties with no change notification, so
 * they should be set before the view binds.
 */
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class DeleteAllItemsDialogViewModel : BaseDialogViewModel<DeleteAllItemsDialogButtons>
    {

        public string Message { get; set; } = "";
        public string ModuleMessage { get; set; } = "";
        public string ConditionMessage { get; set; } = "";
        
        public bool _hasConfirmed;
        public bool HasConfirmed
        {
            get { return _hasConfirmed; }
            set
            {
                // Raising CanExecuteAccept here re-evaluates the Accept command each time the box
                // is toggled.
                _hasConfirmed = value;
                RaisePropertyChanged(nameof(HasConfirmed));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            UsageReporting.ReportUsage("DeleteAllItemsDialogViewModel_Accept");

            Completed(DeleteAllItemsDialogButtons.Accepted);
        }

        public bool CanExecuteAccept
        {
            get { return HasConfirmed; }
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("DeleteAllItemsDialogViewModel_Cancel");

            Completed(DeleteAllItemsDialogButtons.Cancel);
        }
    }
}
