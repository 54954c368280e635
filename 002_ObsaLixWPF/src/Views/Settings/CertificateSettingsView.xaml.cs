namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The HTTPS certificates. Shown by SettingsPageView for CertificateSettingsViewModel.
    /// </summary>
    public partial class CertificateSettingsView : BasePageView
    {
        public CertificateSettingsView()
        {
            InitializeComponent();
        }
    }
}
