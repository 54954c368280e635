/*
 * Adds NavigatingFrom and NavigatingTo hooks to an MvvmCross view model.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels
{
    public interface IMvxPageViewModel : IMvxViewModel
    {
		void NavigatingFrom();

		void NavigatingTo();
    }
}
