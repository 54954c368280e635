namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The front panel settings. Shown by SettingsPageView for FrontPanelSettingsViewModel.
    /// </summary>
    public partial class FrontPanelSettingsView : BasePageView
    {
        public FrontPanelSettingsView()
        {
            InitializeComponent();
        }
    }
}
