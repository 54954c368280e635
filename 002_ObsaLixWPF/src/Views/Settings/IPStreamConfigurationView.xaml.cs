namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The IP streams on the device. Shown by SettingsPageView for IPStreamConfigurationViewModel.
    /// </summary>
    public partial class IPStreamConfigurationView : BasePageView
    {
        public IPStreamConfigurationView()
        {
            InitializeComponent();
        }
    }
}
