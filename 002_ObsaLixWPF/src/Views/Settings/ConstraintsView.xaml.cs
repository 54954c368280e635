namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The device's limits. Shown by SettingsPageView for ConstraintsViewModel.
    /// </summary>
    public partial class ConstraintsView : BasePageView
    {
        public ConstraintsView()
        {
            InitializeComponent();
        }
    }
}
