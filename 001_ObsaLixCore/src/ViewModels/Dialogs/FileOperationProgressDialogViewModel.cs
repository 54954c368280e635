/*
 * Extends the progress dialog with source and destination text for a file operation, each raising
 * a change notification when set so a bound view picks up every new value.
 */
namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class FileOperationProgressDialogViewModel : ProgressDialogViewModel
    {
        private string _from;
        public string From
        {
            get { return _from; }
            set
            {
                _from = value;
                RaisePropertyChanged(nameof(From));
            }
        }

        private string _to;
        public string To
        {
            get { return _to; }
            set
            {
                _to = value;
                RaisePropertyChanged(nameof(To));
            }
        }
    }
}
