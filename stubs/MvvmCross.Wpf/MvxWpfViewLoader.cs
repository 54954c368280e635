// Stands in for MvvmCross.Wpf's view loader: IMvxWpfViewLoader and MvxSimpleWpfViewLoader.
using System;
using System.Windows;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Wpf.Views
{
    public interface IMvxWpfViewLoader
    {
        FrameworkElement CreateView(MvxViewModelRequest request);
    }

    /// <summary>
    /// Builds the view the views container names for the request's view model type, and sets a
    /// view model built by the view model loader as its DataContext.
    /// </summary>
    public class MvxSimpleWpfViewLoader : IMvxWpfViewLoader
    {
        public FrameworkElement CreateView(MvxViewModelRequest request)
        {
            var view = (FrameworkElement)Activator.CreateInstance(Mvx.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType));
            view.DataContext = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            return view;
        }
    }
}
