namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The administrator account. Shown by SettingsPageView for UserSettingsViewModel.
    /// </summary>
    public partial class UserSettingsView : BasePageView
    {
        public UserSettingsView()
        {
            InitializeComponent();
        }
    }
}
