namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The playlists on the device. Shown by SettingsPageView for PlaylistSettingsViewModel.
    /// </summary>
    public partial class PlaylistSettingsView : BasePageView
    {
        public PlaylistSettingsView()
        {
            InitializeComponent();
        }
    }
}
