// Stands in for MvvmCross.Wpf 4.x/5.x views: IMvxWpfView and MvxWpfView (a UserControl whose DataContext is its view model).
using System.Windows.Controls;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Wpf.Views
{
    public interface IMvxWpfView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public class MvxWpfView : UserControl, IMvxWpfView
    {
        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }
    }
}
