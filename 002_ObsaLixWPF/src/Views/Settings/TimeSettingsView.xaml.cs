namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The device clock and NTP server. Shown by SettingsPageView for TimeSettingsViewModel.
    /// </summary>
    public partial class TimeSettingsView : BasePageView
    {
        public TimeSettingsView()
        {
            InitializeComponent();
        }
    }
}
