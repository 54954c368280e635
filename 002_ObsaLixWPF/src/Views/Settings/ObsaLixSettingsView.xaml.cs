namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// Settings of this application. Shown by SettingsPageView for ObsaLixSettingsViewModel.
    /// </summary>
    public partial class ObsaLixSettingsView : BasePageView
    {
        public ObsaLixSettingsView()
        {
            InitializeComponent();
        }
    }
}
