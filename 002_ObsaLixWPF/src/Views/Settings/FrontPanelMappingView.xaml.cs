namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The front panel button mapping. Shown by SettingsPageView for FrontPanelMappingViewModel.
    /// </summary>
    public partial class FrontPanelMappingView : BasePageView
    {
        public FrontPanelMappingView()
        {
            InitializeComponent();
        }
    }
}
