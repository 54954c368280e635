namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// Device name and factory reset. Shown by SettingsPageView for GeneralSettingsViewModel.
    /// </summary>
    public partial class GeneralSettingsView : BasePageView
    {
        public GeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
