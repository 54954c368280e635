/*
 * General message box with a bindable Message and ButtonOptions. Each of the four commands
 * completes the dialog with its matching button, which ends the awaited result. Unlike the other
 * dialogs, these commands report no usage event.
 */
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class MessageDialogViewModel : BaseDialogViewModel<MessageDialogButtons> {

        #region - Public Properties -

        private string _message;
        public string Message {
            get { return _message; }
            set {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private MessageDialogOptions _buttonOptions;
        public MessageDialogOptions ButtonOptions {
            get { return _buttonOptions; }
            set {
                _buttonOptions = value;
                RaisePropertyChanged(() => ButtonOptions);
            }
        }

        #endregion

        #region - Public Commands -

        [MvxCommand("Affirmative")]
        public void Affirmative() {
            // Completing marks the dialog inactive. Because the base allows only one completion, a
            // second command on the same instance throws.
            Completed(MessageDialogButtons.Affirmative);
        }

        [MvxCommand("FirstAuxiliary")]
        public void FirstAuxiliary() {
            Completed(MessageDialogButtons.FirstAuxiliary);
        }

        [MvxCommand("SecondAuxiliary")]
        public void SecondAuxiliary() {
            Completed(MessageDialogButtons.SecondAuxiliary);
        }

        [MvxCommand("Negative")]
        public void Negative() {
            Completed(MessageDialogButtons.Negative);
        }

        #endregion

    }

}
