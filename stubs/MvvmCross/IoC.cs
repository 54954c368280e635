// Stands in for MvvmCross 4.x IoC: the Mvx facade (registration, resolution, IocConstruct), MvxSimpleIoCContainer,
// [MvxInject], MvxIocOptions and the CreatableTypes/EndingWith/Inherits/AsInterfaces type filters
// (DoesNotImplement is the core's own, in ObsaLix.Core.Extensions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform
{
    public static partial class Mvx
    {
        private static MvxSimpleIoCContainer Container => MvxSimpleIoCContainer.Instance;

        /// <summary>A new TType, built by IocConstruct, for every resolve.</summary>
        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var c = Container;
            c.RegisterType(typeof(TInterface), () => c.IocConstruct(typeof(TType)));
        }

        public static void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Container.RegisterType(typeof(TInterface), constructor);

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Container.RegisterType(typeof(TInterface), () => instance);

        /// <summary>The function runs on the first resolve; its result is shared from then on.</summary>
        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Container.RegisterLazySingleton(constructor, typeof(TInterface));

        public static TInterface ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var instance = IocConstruct<TType>();
            RegisterSingleton<TInterface>(instance);
            return instance;
        }

        public static T Resolve<T>() where T : class => (T)Container.Resolve(typeof(T));

        public static object Resolve(Type type) => Container.Resolve(type);

        public static bool CanResolve<T>() where T : class => Container.CanResolve(typeof(T));

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            var found = Container.TryResolve(typeof(T), out var value);
            resolved = (T)value;
            return found;
        }

        public static T IocConstruct<T>() where T : class => (T)Container.IocConstruct(typeof(T));

        public static object IocConstruct(Type type) => Container.IocConstruct(type);
    }
}

namespace MvvmCross.Platform.IoC
{
    /// <summary>Marks a public settable property that IocConstruct fills from the container.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxInjectAttribute : Attribute
    {
    }

    public enum MvxPropertyInjectorOptions
    {
        None,
        /// <summary>Properties marked [MvxInject] are injected when their type can be resolved.</summary>
        MvxInject
    }

    public interface IMvxIocOptions
    {
        MvxPropertyInjectorOptions PropertyInjectorOptions { get; }
    }

    public class MvxIocOptions : IMvxIocOptions
    {
        public MvxPropertyInjectorOptions PropertyInjectorOptions { get; set; } = MvxPropertyInjectorOptions.MvxInject;
    }

    /// <summary>
    /// The container behind Mvx. Initialize replaces it with an empty one (apart from the default
    /// IMvxViewModelLoader), so a program or a test can start again from scratch.
    /// </summary>
    public class MvxSimpleIoCContainer
    {
        public static MvxSimpleIoCContainer Instance { get; private set; } = new MvxSimpleIoCContainer(null);

        public static MvxSimpleIoCContainer Initialize(IMvxIocOptions options = null)
            => Instance = new MvxSimpleIoCContainer(options);

        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly IMvxIocOptions _options;

        private MvxSimpleIoCContainer(IMvxIocOptions options)
        {
            _options = options ?? new MvxIocOptions();
            RegisterLazySingleton(() => new MvxViewModelLoader(), typeof(IMvxViewModelLoader));
        }

        public void RegisterType(Type serviceType, Func<object> constructor)
        {
            lock (_resolvers)
                _resolvers[serviceType] = constructor;
        }

        /// <summary>One instance, made on the first resolve of any of the service types and shared by all.</summary>
        public void RegisterLazySingleton(Func<object> constructor, params Type[] serviceTypes)
        {
            var singleton = new LazySingleton(constructor);
            foreach (var serviceType in serviceTypes)
                RegisterType(serviceType, singleton.Get);
        }

        public bool CanResolve(Type type)
        {
            lock (_resolvers)
                return _resolvers.ContainsKey(type);
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_resolvers)
                _resolvers.TryGetValue(type, out resolver);
            // Called outside the lock: constructors resolve their own dependencies.
            resolved = resolver?.Invoke();
            return resolver != null;
        }

        public object Resolve(Type type)
        {
            if (TryResolve(type, out var resolved))
                return resolved;
            throw new InvalidOperationException("Nothing is registered for " + type.FullName);
        }

        /// <summary>
        /// Builds the type with its greediest public constructor whose parameters can all be resolved
        /// (an optional one that cannot takes its default), then injects its [MvxInject] properties.
        /// </summary>
        public object IocConstruct(Type type)
        {
            var constructor = type.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional || CanResolve(p.ParameterType)));
            if (constructor == null)
                throw new InvalidOperationException("No public constructor of " + type.FullName + " has only resolvable parameters");

            var instance = constructor.Invoke(constructor.GetParameters().Select(p => TryResolve(p.ParameterType, out var value) ? value : p.DefaultValue).ToArray());
            if (_options.PropertyInjectorOptions == MvxPropertyInjectorOptions.MvxInject)
                InjectProperties(instance);
            return instance;
        }

        private void InjectProperties(object instance)
        {
            foreach (var property in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.SetMethod == null || !property.SetMethod.IsPublic || !property.IsDefined(typeof(MvxInjectAttribute), true))
                    continue;
                if (TryResolve(property.PropertyType, out var value))
                    property.SetValue(instance, value);
            }
        }

        private class LazySingleton
        {
            private readonly Func<object> _constructor;
            private object _instance;
            private bool _constructing;

            public LazySingleton(Func<object> constructor)
            {
                _constructor = constructor;
            }

            public object Get()
            {
                lock (this)
                {
                    if (_instance == null)
                    {
                        // The lock is re-entrant, so a constructor that needs its own type would recurse.
                        if (_constructing)
                            throw new InvalidOperationException("Circular dependency while constructing a lazy singleton");
                        _constructing = true;
                        try { _instance = _constructor(); }
                        finally { _constructing = false; }
                    }
                    return _instance;
                }
            }
        }
    }

    /// <summary>A creatable type and the service types it is to be registered against.</summary>
    public class MvxTypeAndServiceTypes
    {
        public MvxTypeAndServiceTypes(Type implementationType, IEnumerable<Type> serviceTypes)
        {
            ImplementationType = implementationType;
            ServiceTypes = serviceTypes.ToArray();
        }

        public Type ImplementationType { get; }
        public Type[] ServiceTypes { get; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>Non-abstract, non-generic classes of the assembly that have a public constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.DefinedTypes
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.DeclaredConstructors.Any(c => c.IsPublic && !c.IsStatic))
                .Select(t => t.AsType());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
            => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<Type> Inherits<TBase>(this IEnumerable<Type> types)
            => types.Where(t => typeof(TBase).IsAssignableFrom(t));

        public static IEnumerable<MvxTypeAndServiceTypes> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new MvxTypeAndServiceTypes(t, t.GetInterfaces()));

        /// <summary>Each type gets one lazily built instance, shared by all of its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeAndServiceTypes> registrations)
        {
            var container = MvxSimpleIoCContainer.Instance;
            foreach (var registration in registrations)
            {
                var type = registration.ImplementationType;
                container.RegisterLazySingleton(() => container.IocConstruct(type), registration.ServiceTypes);
            }
        }
    }
}
