namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The new configuration editor shown for ConfigurationEditorPageViewModel.
    /// </summary>
    [Region("Middle")]
    public partial class ConfigurationEditorPageView : BasePageView
    {
        public ConfigurationEditorPageView()
        {
            InitializeComponent();
        }
    }
}
