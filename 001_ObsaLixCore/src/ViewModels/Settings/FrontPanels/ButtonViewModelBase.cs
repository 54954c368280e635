/*
 * Base for one front panel button's editor. Create stores the model button, and Number reads
 * through it. Subclasses load an editable value from that button and write the value back in their
 * Save override.
 */
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model.FrontPanels;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public abstract class ButtonViewModelBase : BaseViewModel
    {
        private bool _hasError;

        public int Number => Button.Number;

        public FrontPanelButton Button { get; set; }

        public virtual void Create(FrontPanelButton button)
        {
            Button = button;
        }

        public bool HasError
        {
            get
            {
                return _hasError;
            }
            set
            {
                _hasError = value;
                RaisePropertyChanged(nameof(HasError));
            }
        }

        public abstract void Save();
    }
}
