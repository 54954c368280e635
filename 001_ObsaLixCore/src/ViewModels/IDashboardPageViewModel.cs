namespace ObsaLix.Core.ViewModels
{
    /// <summary>
    /// The product's dashboard page, which the header navigates to without knowing which one it is.
    /// </summary>
    public interface IDashboardPageViewModel : IMvxPageViewModel
    {
    }
}
