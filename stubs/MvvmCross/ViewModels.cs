// Stands in for MvvmCross 4.x view models and navigation: MvxNotifyPropertyChanged, MvxNavigatingObject, MvxViewModel,
// MvxViewModelRequest, presentation hints, IMvxViewModelLoader, MvxApplication/IMvxAppStart and the dispatcher interfaces.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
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
            ParameterValuesObject = parameterValuesObject;
            ParameterValues = SimpleProperties(parameterValuesObject);
        }

        public Type ViewModelType { get; private set; }

        /// <summary>The object given to ShowViewModel, as it was.</summary>
        public object ParameterValuesObject { get; private set; }

        /// <summary>The object's simple-typed public properties, as invariant strings (names case-insensitive).</summary>
        public IDictionary<string, string> ParameterValues { get; private set; }

        internal static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.GetTypeInfo().IsPrimitive || type.GetTypeInfo().IsEnum || type == typeof(string) || type == typeof(decimal);
        }

        private static IDictionary<string, string> SimpleProperties(object values)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (values == null)
                return result;
            foreach (var property in values.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetMethod != null && IsSimple(property.PropertyType))
                    result[property.Name] = Convert.ToString(property.GetValue(values), CultureInfo.InvariantCulture);
            }
            return result;
        }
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
    /// parameters, then Start.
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

        /// <summary>
        /// A single parameter that accepts the parameter object gets it; otherwise parameters are
        /// matched by name with the request's string values.
        /// </summary>
        private static object[] InitArguments(ParameterInfo[] parameters, MvxViewModelRequest request)
        {
            if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(request.ParameterValuesObject))
                return new[] { request.ParameterValuesObject };
            if (parameters.Length == 1 && !MvxViewModelRequest.IsSimple(parameters[0].ParameterType))
                return new[] { FromValues(request.ParameterValues, parameters[0].ParameterType) };
            return parameters.Select(p => request.ParameterValues.TryGetValue(p.Name, out var text) && MvxViewModelRequest.IsSimple(p.ParameterType)
                    ? FromString(text, p.ParameterType)
                    : p.HasDefaultValue ? p.DefaultValue
                    : p.ParameterType.GetTypeInfo().IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                .ToArray();
        }

        /// <summary>A complex parameter is built new and its simple properties filled from the request's values.</summary>
        private static object FromValues(IDictionary<string, string> values, Type type)
        {
            var result = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.SetMethod != null && MvxViewModelRequest.IsSimple(property.PropertyType) && values.TryGetValue(property.Name, out var text))
                    property.SetValue(result, FromString(text, property.PropertyType));
            return result;
        }

        private static object FromString(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.GetTypeInfo().IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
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
