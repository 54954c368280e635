namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The body of the factory reset dialog shown for FactoryResetDialogViewModel.
    /// </summary>
    public partial class FactoryResetDialogView : BasePageView
    {
        public FactoryResetDialogView()
        {
            InitializeComponent();
        }
    }
}
