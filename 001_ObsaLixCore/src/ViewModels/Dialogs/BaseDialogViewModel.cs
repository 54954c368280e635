/*
 * Supplies the shared dialog plumbing. The non-generic base holds the bindable title, help state
 * and button settings, and opens help through the resolved application service; the generic layer
 * adds a typed result. A caller shows the dialog and awaits WaitForCompletionAsync, and a derived
 * command calls Completed once, which deactivates the dialog, stores the result and finishes the
 * awaited task.
 */
using MvvmCross.Core.ViewModels;
using System.Threading.Tasks;
using ObsaLix.Core.Services;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class BaseDialogViewModel : BasePageViewModel {

        #region - Public Properties -

        public DialogSettings Settings { get; set; } = new DialogSettings();

        public string _title;
        public string Title {
            get { return _title; }
            set {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private bool _showHelp = false;
        public bool ShowHelp {
            get { return _showHelp; }
            set {
                _showHelp = value;
                RaisePropertyChanged(() => ShowHelp);
            }
        }

        private string _helpPagePath = "ObsaLix_Help\\Default.htm";
        public string HelpPagePath {
            get { return _helpPagePath; }
            set {
                _helpPagePath = value;
            }
        }

        #endregion

        [MvxCommand("GoHelp")]
        public void GoHelp() {
            UsageReporting.ReportUsage("Header_ShowHelp", "");
            // The service is resolved from the MvvmCross container at call time, so it must be
            // registered before help is opened.
            Mvx.Resolve<IApplicationService>().OpenHelp(HelpPagePath);
        }

        public BaseDialogViewModel() {
        }
    }

    public class BaseDialogViewModel<TResult> : BaseDialogViewModel where TResult : struct {

        #region - Private Fields -

        public bool _isActive = true;
        private TaskCompletionSource<TResult> _completedTCS = new TaskCompletionSource<TResult>();

        #endregion

        #region - Public Properties -

        public TResult Result { get; set; }

        public bool IsActive {
            get { return _isActive; }
            set {
                _isActive = value;
                RaisePropertyChanged(() => IsActive);
            }
        }

        #endregion

        #region - Public Methods -

        public Task<TResult> WaitForCompletionAsync() {
            return _completedTCS?.Task ?? Task.FromResult(Result);
        }

        public void Completed(TResult result) {
            IsActive = false;
            Result = result;
            // SetResult throws if the task has already completed, so each dialog instance can be
            // completed only once. A second completion would throw after IsActive and Result had
            // already been overwritten.
            _completedTCS.SetResult(result);
        }

        #endregion

    }

}
