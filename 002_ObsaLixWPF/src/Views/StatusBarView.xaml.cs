using MvvmCross.Wpf.Views;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The status bar shown for StatusBarViewModel.
    /// </summary>
    [Region("StatusBar")]
    public partial class StatusBarView : MvxWpfView
    {
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
