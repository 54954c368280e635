namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// Backup and restore of the device. Shown by SettingsPageView for BackupAndRestoreSettingsViewModel.
    /// </summary>
    public partial class BackupAndRestoreSettingsView : BasePageView
    {
        public BackupAndRestoreSettingsView()
        {
            InitializeComponent();
        }
    }
}
