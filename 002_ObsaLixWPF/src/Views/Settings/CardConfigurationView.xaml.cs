namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The modules in each slot. Shown by SettingsPageView for CardConfigurationViewModel.
    /// </summary>
    public partial class CardConfigurationView : BasePageView
    {
        public CardConfigurationView()
        {
            InitializeComponent();
        }
    }
}
