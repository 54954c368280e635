namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The start page shown for HomePageViewModel: recent configurations and the device commands.
    /// </summary>
    [Region("Middle")]
    public partial class HomePageView : BasePageView
    {
        public HomePageView()
        {
            InitializeComponent();
        }
    }
}
