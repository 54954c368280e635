namespace ObsaLix.WPF.Views.Settings
{
    /// <summary>
    /// The inputs and outputs of the slots. Shown by SettingsPageView for SlotStatusViewModel.
    /// </summary>
    public partial class SlotStatusView : BasePageView
    {
        public SlotStatusView()
        {
            InitializeComponent();
        }
    }
}
