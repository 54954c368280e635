using MvvmCross.Wpf.Views;
using ObsaLix.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The shell shown for MainViewModel: the Header, Middle and StatusBar regions, and the
    /// DialogContainer that overlay dialogs are added to.
    /// </summary>
    public partial class MainView : MvxWpfView
    {
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the region's content; a view without a region goes to Middle. The page left
        /// and the page shown, and their view models, are told.
        /// </summary>
        public void PresentInRegion(FrameworkElement view, string regionName)
        {
            var region = (ContentControl)FindName(regionName ?? "Middle");
            (region.Content as IMvxPageView)?.NavigatingFrom();
            ((region.Content as IMvxWpfView)?.ViewModel as IMvxPageViewModel)?.NavigatingFrom();
            region.Content = view;
            (view as IMvxPageView)?.NavigatingTo();
            ((view as IMvxWpfView)?.ViewModel as IMvxPageViewModel)?.NavigatingTo();
        }
    }
}
