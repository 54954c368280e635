namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The device's Ethernet settings. Shown by SettingsPageView for NetworkSettingsViewModel.
    /// </summary>
    public partial class NetworkSettingsView : BasePageView
    {
        public NetworkSettingsView()
        {
            InitializeComponent();
        }
    }
}
