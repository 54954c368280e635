using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.Providers
{
    /// <summary>
    /// Builds objects through the IoC container (constructor and [MvxInject] property injection), then
    /// hands them the values of an init object: an anonymous object gives named values, an Arguments
    /// wrapper values by position. The values go to the created type's own public Create method, the
    /// overload with the most parameters that can all be filled: a parameter takes the value of the same
    /// name (case ignored), else the first unused value its type accepts. Values left over are set on
    /// the public property of the same name, else (if the type has no read-only one of that name) on one whose type
    /// accepts them (the same type first).
    /// </summary>
    public static class ObjectCreator
    {
        public static object Create(Type type, object initObject = null)
        {
            var instance = Mvx.IocConstruct(type);
            var values = Values(initObject);
            var used = new bool[values.Count];

            var create = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "Create" && !m.IsGenericMethodDefinition)
                .Select(m => new { Method = m, Arguments = Fill(m.GetParameters(), values) })
                .Where(c => c.Arguments != null)
                .OrderByDescending(c => c.Method.GetParameters().Length)
                .FirstOrDefault();
            if (create != null)
            {
                create.Method.Invoke(instance, create.Arguments.Select(a => a.Index < 0 ? a.Value : values[a.Index].Value).ToArray());
                foreach (var a in create.Arguments.Where(a => a.Index >= 0))
                    used[a.Index] = true;
            }

            var properties = type.GetRuntimeProperties().Where(p => p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0).ToList();
            for (int i = 0; i < values.Count; i++)
            {
                if (used[i]) continue;
                var value = values[i];
                // A value named for a property it cannot set (a read-only one) is not put on another.
                var named = type.GetRuntimeProperties().Any(p => string.Equals(p.Name, value.Name, StringComparison.OrdinalIgnoreCase) && !p.CanWrite);
                var property = properties.FirstOrDefault(p => string.Equals(p.Name, value.Name, StringComparison.OrdinalIgnoreCase) && p.PropertyType.IsAssignableFrom(value.Type))
                    ?? (named ? null : properties.Where(p => p.PropertyType.IsAssignableFrom(value.Type)).OrderBy(p => p.PropertyType != value.Type).FirstOrDefault());
                property?.SetValue(instance, value.Value);
            }
            return instance;
        }

        public static T Create<T>(object initObject = null)
        {
            return (T)Create(typeof(T), initObject);
        }

        public static T CreateAndStart<T>(object initObject = null) where T : IMvxViewModel
        {
            var viewModel = Create<T>(initObject);
            viewModel.Start();
            return viewModel;
        }

        /// <summary>
        /// The single value as an init object, for Create calls that need nothing else.
        /// </summary>
        public static TypedArgument<T> with<T>(T value)
        {
            return new TypedArgument<T>(value);
        }

        private class InitValue
        {
            public string Name;
            public Type Type;
            public object Value;
        }

        private class Argument
        {
            public int Index;
            public object Value;
        }

        /// <summary>
        /// A value's type is its runtime type, or for null the declared one.
        /// </summary>
        private static List<InitValue> Values(object initObject)
        {
            if (initObject == null)
                return new List<InitValue>();
            if (initObject is Arguments arguments)
            {
                var types = initObject.GetType().GetGenericArguments();
                return arguments.Values.Select((v, i) => new InitValue { Type = v?.GetType() ?? types[i], Value = v }).ToList();
            }
            return initObject.GetType().GetRuntimeProperties()
                .Where(p => p.GetMethod != null && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0)
                .Select(p => { var v = p.GetValue(initObject); return new InitValue { Name = p.Name, Type = v?.GetType() ?? p.PropertyType, Value = v }; })
                .ToList();
        }

        /// <summary>
        /// The argument for each parameter (an index into the values, or -1 with the parameter's default),
        /// or null when some parameter cannot be filled.
        /// </summary>
        private static Argument[] Fill(ParameterInfo[] parameters, List<InitValue> values)
        {
            var arguments = new Argument[parameters.Length];
            var taken = new bool[values.Count];
            for (int pass = 0; pass < 2; pass++)
            {
                for (int p = 0; p < parameters.Length; p++)
                {
                    if (arguments[p] != null) continue;
                    for (int v = 0; v < values.Count; v++)
                    {
                        if (taken[v] || !parameters[p].ParameterType.IsAssignableFrom(values[v].Type)) continue;
                        if (pass == 0 && !string.Equals(parameters[p].Name, values[v].Name, StringComparison.OrdinalIgnoreCase)) continue;
                        arguments[p] = new Argument { Index = v };
                        taken[v] = true;
                        break;
                    }
                }
            }
            for (int p = 0; p < parameters.Length; p++)
            {
                if (arguments[p] != null) continue;
                if (!parameters[p].HasDefaultValue) return null;
                arguments[p] = new Argument { Index = -1, Value = parameters[p].DefaultValue };
            }
            return arguments;
        }
    }
}
