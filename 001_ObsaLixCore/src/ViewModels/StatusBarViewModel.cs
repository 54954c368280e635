/*
 * Exposes a status bar command that navigates to the console view model through the standard
 * MvvmCross show request.
 */
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels
{
    public class StatusBarViewModel : BaseViewModel
    {
        public StatusBarViewModel()
        {
        }


        [MvxCommand]
        public void OpenConsoleView()
        {
            this.ShowViewModel<ConsoleViewModel>();
        }

    }
}
