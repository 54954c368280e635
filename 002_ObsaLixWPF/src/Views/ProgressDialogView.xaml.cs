namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The body of the progress dialog shown for ProgressDialogViewModel.
    /// </summary>
    public partial class ProgressDialogView : BasePageView
    {
        public ProgressDialogView()
        {
            InitializeComponent();
        }
    }
}
