namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The device's model, serial number and versions. Shown by SettingsPageView for SystemInformationViewModel.
    /// </summary>
    public partial class SystemInformationView : BasePageView
    {
        public SystemInformationView()
        {
            InitializeComponent();
        }
    }
}
