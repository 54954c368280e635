/*
 * Backs a confirmation dialog for replacing all items, with the same shape as the delete-all
 * confirmation: HasConfirmed gates the Accept command through CanExecuteAccept, and the message
 * strings are plain properties without change notification. Both commands report usage and finish
 * the dialog with a ReplaceAllItemsDialogButtons value.
 */
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ReplaceAllItemsDialogViewModel : BaseDialogViewModel<ReplaceAllItemsDialogButtons>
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
                _hasConfirmed = value;
                RaisePropertyChanged(nameof(HasConfirmed));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            UsageReporting.ReportUsage("DeleteAllItemsDialogViewModel_Accept");

            Completed(ReplaceAllItemsDialogButtons.Accepted);
        }

        public bool CanExecuteAccept
        {
            // False until the user confirms, since the backing field starts false.
            get { return HasConfirmed; }
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("DeleteAllItemsDialogViewModel_Cancel");

            Completed(ReplaceAllItemsDialogButtons.Cancel);
        }
    }
}
