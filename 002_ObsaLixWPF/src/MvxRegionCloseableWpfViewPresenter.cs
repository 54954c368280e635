/*
 * Routes MvvmCross view model requests to WPF views in three ways: a MainView becomes the main
 * window's content, a view implementing ICustomDialog opens in a new window owned by the main
 * window and tracked on a stack, and any other view goes to a region of the main view named by its
 * RegionAttribute. Close hints close the main window when its view model matches, and otherwise
 * only the top dialog. A MainView must be presented before any region view, since region views go
 * through _mainView.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Wpf.Views;
using MvvmCross.Wpf.Views.Presenters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ObsaLix.WPF
{
    public class MvxRegionCloseableWpfViewPresenter : MvxWpfViewPresenter
    {
        private readonly Window _window;
        private Views.MainView _mainView;
        /// <summary>
        /// Open dialog windows, with the most recently opened on top. Both ChangePresentation and
        /// the Closing handler remove windows from it.
        /// </summary>
        private Stack<Window> _dialogWindows = new Stack<Window>();

        public MvxRegionCloseableWpfViewPresenter(Window window)
        {
            _window = window ?? throw new ArgumentNullException("window");
        }

        public void Present(FrameworkElement frameworkElement)
        {
            // Check if it is required to present in the main window
            if (frameworkElement is Views.MainView contentView)
            {
                _window.Content = contentView;
                _mainView = contentView;
                return;
            }

            if (frameworkElement is Views.Equipment.ICustomDialog customDialog)
            {
                var window = new Window
                {
                    Content = frameworkElement,
                    Owner = _window,
                    ResizeMode = customDialog.ResizeMode,
                    ShowInTaskbar = customDialog.ShowInTaskbar,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Title = customDialog.Title,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    WindowStyle = customDialog.ViewStyle
                };
                // The handler is attached and the window pushed before showing, because ShowDialog
                // blocks until the dialog closes. The Closing handler then finds the window on the
                // stack.
                window.Closing += DialogWindow_Closing;
                _dialogWindows.Push(window);
                if (customDialog.IsModal)
                    window.ShowDialog();
                else
                    window.Show();
                window.SizeChanged += DialogWindow_SizeChanged;
                return;
            }
            // Get metadata attribute for present in a region
            var regionAttribute = frameworkElement.GetType()
                .GetCustomAttributes(typeof(RegionAttribute), true)
                .FirstOrDefault() as RegionAttribute;
            // A view without RegionAttribute passes a null region name.
            _mainView.PresentInRegion(frameworkElement, regionAttribute?.Name);
        }

        /// <summary>
        /// After the first size change switch the window to manual sizing and let the content size freely
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((Window)sender).SizeChanged -= DialogWindow_SizeChanged;
            ((Window)sender).SizeToContent = SizeToContent.Manual;
            var fe = ((Window)sender).Content as FrameworkElement;
            // NaN width and height make the content size to the window again after the window
            // switches to manual sizing.
            fe.Height = double.NaN;
            fe.Width = double.NaN;
        }

        /// <summary>
        /// Notify the page and remove event handlers when closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogWindow_Closing(object sender, CancelEventArgs e)
        {
            var win = sender as Window;
            (win.Content as Views.BasePageView)?.NavigatingFrom();
            win.Closing -= DialogWindow_Closing;
            win.SizeChanged -= DialogWindow_SizeChanged;
            // Rebuilds the stack without the closing window. Where lists windows from top to
            // bottom, and Reverse puts the bottom first, so the constructor pushes them back in
            // their old order. For example, with A, B, C (C on top) and B closing, Where gives C,
            // A, Reverse gives A, C, and C is on top again.
            _dialogWindows = new Stack<Window>(_dialogWindows.Where(w => w != win).Reverse());
        }

        public override void Show(MvxViewModelRequest request)
        {
            if (request.ViewModelType.IsInterface)
            {
                // An interface view model type is replaced by the concrete type of the instance
                // Mvx resolves for it, keeping the parameters, so the view loader gets a class
                // type.
                request = new MvxViewModelRequest(Mvx.Resolve(request.ViewModelType).GetType(), request.ParameterValuesObject);
            }
            var view = Mvx.Resolve<IMvxWpfViewLoader>().CreateView(request);
            Present(view);
        }

        public override void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint closeHint)
            {
                // When the main window's view model matches, the main window closes and no dialog
                // is checked.
                if (_window.Content is IMvxWpfView current && closeHint.ViewModelToClose == current.ViewModel)
                {
                    _window.Close();
                }
                else if (_dialogWindows.Count > 0)
                {
                    // Only the top dialog is considered. It is removed from the stack only when its
                    // view model matches.
                    var frame = _dialogWindows.Peek();
                    if (frame.Content is IMvxWpfView view && closeHint.ViewModelToClose == view.ViewModel)
                    {
                        // The window is popped before Close, then the next dialog or the main
                        // window is activated so focus returns to a remaining window.
                        _dialogWindows.Pop();
                        frame.Close();
                        if (_dialogWindows.Count > 0)
                            _dialogWindows.Peek().Activate();
                        else
                            _window.Activate();
                    }
                }
            }
            // The base presenter runs for every hint, including close hints already handled here.
            base.ChangePresentation(hint);
        }
    }
}
