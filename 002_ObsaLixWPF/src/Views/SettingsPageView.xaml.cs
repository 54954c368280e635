namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The settings page shown for SettingsPageViewModel: the menus, the active settings screen and Save, Apply and Cancel.
    /// </summary>
    [Region("Middle")]
    public partial class SettingsPageView : BasePageView
    {
        public SettingsPageView()
        {
            InitializeComponent();
        }
    }
}
