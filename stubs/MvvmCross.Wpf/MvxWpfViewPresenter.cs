// Stands in for MvvmCross.Wpf 5.x presenters: IMvxWpfViewPresenter and the MvxWpfViewPresenter base class.
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Wpf.Views.Presenters
{
    public interface IMvxWpfViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }

    public abstract class MvxWpfViewPresenter : IMvxWpfViewPresenter
    {
        public abstract void Show(MvxViewModelRequest request);

        /// <summary>
        /// Hints a derived presenter does not handle are ignored.
        /// </summary>
        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
        }
    }
}
