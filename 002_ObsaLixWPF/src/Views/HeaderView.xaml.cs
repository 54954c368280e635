using MvvmCross.Wpf.Views;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The navigation and standby bar shown for HeaderViewModel.
    /// </summary>
    [Region("Header")]
    public partial class HeaderView : MvxWpfView
    {
        public HeaderView()
        {
            InitializeComponent();
        }
    }
}
