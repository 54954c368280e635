/*
 * Code-behind for a dashboard page that only loads its XAML; the Region attribute tags it for the
 * Middle region.
 */
using MvvmCross.Wpf.Views;
using System.Windows;
using System.Windows.Controls;
namespace ObsaLix.WPF.Views
{
    [Region("Middle")]
    public partial class DashboardPageView : BasePageView
    {
        public DashboardPageView()
        {
            this.InitializeComponent();
        }

    }
}
