namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// A page view that its host tells when it is shown and when it is left.
    /// </summary>
    public interface IMvxPageView
    {
        void NavigatingFrom();
        void NavigatingTo();
    }
}
