// Stands in for MvvmCross 4.x view models and navigation: MvxNotifyPropertyChanged, MvxNavigatingObject, MvxViewModel,
// MvxViewModelRequest, presentation hints, IMvxViewModelLoader, MvxApplication/IMvxAppStart and the dispatcher interfaces.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    internal static class MvxMainThread
    {
        /// <summary>Through the registered IMvxMainThreadDispatcher, or inline when there is none.</summary>
        public static void Run(Action action)
        {
            if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                dispatcher.RequestMainThreadAction(action);
            else
                action();
        }
    }
}

namespace MvvmCross.Core.Views
{
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvvmCross.Core.ViewModels.MvxViewModelRequest request);
        bool ChangePresentation(MvvmCross.Core.ViewModels.MvxPresentationHint hint);
    }

    public interface IMvxViewsContainer
    {
        Type GetViewType(Type viewModelType);
    }
}

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        /// <summary>
        /// The framework's MvxNotifyPropertyChanged raises the event through the main-thread
        /// dispatcher by default. This stub raises it at once, on the caller's thread.
        /// </summary>
        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
            => PropertyChanged?.Invoke(this, changedArgs);

        /// <summary>An empty property name tells listeners that every property may have changed.</summary>
        public void RaiseAllPropertiesChanged() => RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>Navigation goes through the registered IMvxViewDispatcher.</summary>
    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
            => ShowViewModel(typeof(TViewModel), parameterValuesObject);

        protected bool ShowViewModel(Type viewModelType, object parameterValuesObject = null)
            => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(viewModelType, parameterValuesObject));

        protected bool ChangePresentation(MvxPresentationHint hint)
            => Mvx.Resolve<IMvxViewDispatcher>().ChangePresentation(hint);

        protected bool Close(IMvxViewModel viewModel)
            => ChangePresentation(new MvxClosePresentationHint(viewModel));
    }

    public interface IMvxViewModel
    {
        void Start();
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        /// <summary>Called by the loader after construction and Init.</summary>
        public virtual void Start()
        {
        }

        protected void InvokeOnMainThread(Action action) => MvxMainThread.Run(action);
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, object parameterValuesObject = null)
        {
            ViewModelType = viewModelType;
            // The framework turns the parameter object's properties into a dictionary of strings.
            // This stub keeps the object itself, so Init gets the same instance that was passed to
            // ShowViewModel.
            ParameterValuesObject = parameterValuesObject;
        }

        public Type ViewModelType { get; private set; }

        /// <summary>The object given to ShowViewModel, as it was.</summary>
        public object ParameterValuesObject { get; private set; }
    }

    public class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; private set; }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }

    /// <summary>
    /// Builds the view model with IocConstruct, calls its public Init methods with the request's
    /// parameter object, then Start.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)MvxSimpleIoCContainer.Instance.IocConstruct(request.ViewModelType);
            foreach (var init in viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init"))
                init.Invoke(viewModel, InitArguments(init.GetParameters(), request));
            viewModel.Start();
            return viewModel;
        }

        /// <summary>An Init parameter gets the object given to ShowViewModel, or a new one of its type when none was given.</summary>
        private static object[] InitArguments(ParameterInfo[] parameters, MvxViewModelRequest request)
        {
            // The framework fills each Init parameter from those string values, matching by name.
            // Here the whole object is passed only when its type fits the parameter. Otherwise
            // Activator.CreateInstance is used, which throws for a type that has no parameterless
            // constructor.
            return parameters.Select(p => p.ParameterType.IsInstanceOfType(request.ParameterValuesObject)
                    ? request.ParameterValuesObject
                    : Activator.CreateInstance(p.ParameterType))
                .ToArray();
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>The creatable types of the application's own assembly.</summary>
        protected IEnumerable<Type> CreatableTypes() => GetType().GetTypeInfo().Assembly.CreatableTypes();

        protected void RegisterAppStart(IMvxAppStart appStart) => Mvx.RegisterSingleton(appStart);
    }
}
