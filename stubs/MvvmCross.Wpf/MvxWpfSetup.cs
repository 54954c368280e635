// Stands in for MvvmCross.Wpf 4.x setup: MvxWpfSetup (the setup sequence), the WPF view dispatcher and the views
// container that maps XxxView / XxxControl in the UI assembly to XxxViewModel in the app's assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;
using MvvmCross.Wpf.Views;
using MvvmCross.Wpf.Views.Presenters;

namespace MvvmCross.Wpf.Platform
{
    public abstract class MvxWpfSetup
    {
        private readonly Dispatcher _uiThreadDispatcher;
        private readonly IMvxWpfViewPresenter _presenter;

        protected MvxWpfSetup(Dispatcher uiThreadDispatcher, IMvxWpfViewPresenter presenter)
        {
            _uiThreadDispatcher = uiThreadDispatcher;
            _presenter = presenter;
        }

        /// <summary>
        /// IoC and platform services, first chance, plugin bootstrap actions of the UI assembly,
        /// the app, the view lookup, last chance.
        /// </summary>
        public virtual void Initialize()
        {
            MvxSimpleIoCContainer.Initialize(CreateIocOptions());
            Mvx.RegisterSingleton(CreateDebugTrace());
            var viewDispatcher = new MvxWpfViewDispatcher(_uiThreadDispatcher, _presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(viewDispatcher);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(viewDispatcher);
            Mvx.RegisterSingleton(_presenter);
            Mvx.RegisterSingleton<IMvxWpfViewLoader>(new MvxSimpleWpfViewLoader());

            InitializeFirstChance();

            foreach (var type in GetType().Assembly.CreatableTypes().Inherits<IMvxBootstrapAction>())
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();

            var app = CreateApp();
            app.Initialize();
            Mvx.RegisterSingleton(app);

            Mvx.RegisterSingleton<IMvxViewsContainer>(new MvxViewsContainer(GetType().Assembly, app.GetType().Assembly));

            InitializeLastChance();
        }

        protected abstract IMvxApplication CreateApp();

        protected abstract IMvxTrace CreateDebugTrace();

        protected virtual IMvxIocOptions CreateIocOptions()
        {
            return new MvxIocOptions();
        }

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializeLastChance()
        {
        }
    }

    /// <summary>
    /// Runs actions, and the presenter's Show and ChangePresentation, on the UI thread.
    /// </summary>
    public class MvxWpfViewDispatcher : IMvxViewDispatcher
    {
        private readonly Dispatcher _dispatcher;
        private readonly IMvxWpfViewPresenter _presenter;

        public MvxWpfViewDispatcher(Dispatcher dispatcher, IMvxWpfViewPresenter presenter)
        {
            _dispatcher = dispatcher;
            _presenter = presenter;
        }

        public bool RequestMainThreadAction(Action action)
        {
            if (_dispatcher.CheckAccess())
                action();
            else
                _dispatcher.Invoke(action);
            return true;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            return RequestMainThreadAction(() => _presenter.Show(request));
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            return RequestMainThreadAction(() => _presenter.ChangePresentation(hint));
        }
    }

    /// <summary>
    /// Maps each view model type to its view: a FrameworkElement of the UI assembly named
    /// XxxView or XxxControl goes with XxxViewModel of the view model assembly.
    /// </summary>
    public class MvxViewsContainer : IMvxViewsContainer
    {
        private readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        public MvxViewsContainer(Assembly viewAssembly, Assembly viewModelAssembly)
        {
            var viewModels = viewModelAssembly.GetTypes().Where(t => typeof(IMvxViewModel).IsAssignableFrom(t))
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var view in viewAssembly.GetTypes().Where(t => typeof(FrameworkElement).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var suffix = view.Name.EndsWith("View") ? "View" : view.Name.EndsWith("Control") ? "Control" : null;
                if (suffix != null && viewModels.TryGetValue(view.Name.Substring(0, view.Name.Length - suffix.Length) + "ViewModel", out var viewModel))
                    _views[viewModel] = view;
            }
        }

        public Type GetViewType(Type viewModelType)
        {
            if (_views.TryGetValue(viewModelType, out var view))
                return view;
            throw new KeyNotFoundException("No view for " + viewModelType.FullName);
        }
    }
}
