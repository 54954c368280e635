/*
 * Holds the message and status text of a progress dialog, and each setter raises change
 * notification so bound views update while work runs; Close completes the dialog with Closed.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ProgressDialogViewModel : BaseDialogViewModel<ProgressDialogResults>
    {
        private string _message;
        private string _status;

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public ProgressDialogViewModel()
        {
        }

        public void Close()
        {
            Completed(ProgressDialogResults.Closed);
        }

        /// <summary>
        /// Disposing therefore ends the dialog, which lets callers that hold it in a using block
        /// close it on every exit path.
        /// </summary>
        protected override void OnDisposeManaged()
        {
            Close();
        }
    }
}
