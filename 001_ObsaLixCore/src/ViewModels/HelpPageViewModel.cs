/*
 * Page view model with no behavior beyond the base page view model.
 */
namespace ObsaLix.Core.ViewModels
{
    public class HelpPageViewModel : BasePageViewModel
    {
        public HelpPageViewModel() : base()
        {
        }        
    }
}
