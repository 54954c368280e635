// Stands in for MvvmCross 4.x commands: IMvxCommand, MvxCommand(<T>), MvxAsyncCommand(<T>), [MvxCommand],
// IMvxCommandCollection/MvxCommandCollection and MvxCommandCollectionBuilder with its nested command builders.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public abstract class MvxCommandBase : IMvxCommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>Raised through the main-thread dispatcher when one is registered.</summary>
        public void RaiseCanExecuteChanged() => MvxMainThread.Run(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));

        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        public bool CanExecute() => CanExecute(null);
        public void Execute() => Execute(null);

        protected static T Cast<T>(object parameter) => parameter == null ? default(T) : (T)parameter;
    }

    public class MvxCommand : MvxCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute == null || _canExecute(Cast<T>(parameter));

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(Cast<T>(parameter));
        }
    }

    /// <summary>
    /// Unless concurrent executions are allowed, the command cannot execute while a run is in
    /// progress, and a second Execute is ignored.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected abstract bool CanExecuteCore(object parameter);
        protected abstract Task ExecuteCoreAsync(object parameter);

        public override bool CanExecute(object parameter)
            => (_allowConcurrentExecutions || Volatile.Read(ref _running) == 0) && CanExecuteCore(parameter);

        public override async void Execute(object parameter) => await ExecuteAsync(parameter);

        /// <summary>The run started by this call, or a completed task when the command could not execute.</summary>
        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecuteCore(parameter))
                return;
            if (Interlocked.Increment(ref _running) > 1 && !_allowConcurrentExecutions)
            {
                Interlocked.Decrement(ref _running);
                return;
            }
            if (!_allowConcurrentExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await ExecuteCoreAsync(parameter);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                if (!_allowConcurrentExecutions)
                    RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteCore(object parameter) => _canExecute == null || _canExecute();

        protected override Task ExecuteCoreAsync(object parameter) => _execute() ?? Task.CompletedTask;
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase
    {
        private readonly Func<T, CancellationToken, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : this((p, token) => execute(p), canExecute, allowConcurrentExecutions)
        {
        }

        public MvxAsyncCommand(Func<T, CancellationToken, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteCore(object parameter) => _canExecute == null || _canExecute(Cast<T>(parameter));

        /// <summary>
        /// The token passed here is always CancellationToken.None, so a handler that takes one
        /// never sees it signal; this stub has no Cancel method, unlike MvvmCross, whose async
        /// commands pass a token from their own cancellation source that Cancel triggers.
        /// </summary>
        protected override Task ExecuteCoreAsync(object parameter) => _execute(Cast<T>(parameter), CancellationToken.None) ?? Task.CompletedTask;
    }

    /// <summary>Makes a method a command of the owner's command collection.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MvxCommandAttribute : Attribute
    {
        public MvxCommandAttribute()
        {
        }

        public MvxCommandAttribute(string commandName, string canExecutePropertyName = null)
        {
            Name = commandName;
            CanExecutePropertyName = canExecutePropertyName;
        }

        public string Name { get; set; }
        public string CanExecutePropertyName { get; set; }
    }

    public interface IMvxCommandCollection
    {
        IMvxCommand this[string name] { get; }
    }

    /// <summary>
    /// Commands by name. When the owner raises PropertyChanged for a command's can-execute property
    /// (or for all properties), that command raises CanExecuteChanged.
    /// </summary>
    public class MvxCommandCollection : IMvxCommandCollection
    {
        private readonly Dictionary<string, IMvxCommand> _commands = new Dictionary<string, IMvxCommand>();
        private readonly Dictionary<string, List<IMvxCommand>> _byCanExecuteName = new Dictionary<string, List<IMvxCommand>>();

        public MvxCommandCollection(object owner)
        {
            if (owner is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += OnOwnerPropertyChanged;
        }

        public IMvxCommand this[string name] => _commands.TryGetValue(name, out var command) ? command : null;

        public void Add(IMvxCommand command, string name, string canExecuteName)
        {
            _commands[name] = command;
            if (canExecuteName == null)
                return;
            if (!_byCanExecuteName.TryGetValue(canExecuteName, out var commands))
                _byCanExecuteName[canExecuteName] = commands = new List<IMvxCommand>();
            commands.Add(command);
        }

        private void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IEnumerable<IMvxCommand> affected;
            if (string.IsNullOrEmpty(e.PropertyName))
                affected = _byCanExecuteName.Values.SelectMany(c => c);
            else if (_byCanExecuteName.TryGetValue(e.PropertyName, out var commands))
                affected = commands;
            else
                return;
            foreach (var command in affected.ToList())
                command.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Builds the command collection of an owner: public methods carrying [MvxCommand] (named by the
    /// attribute, else by the method) and public methods whose name ends in "Command" (named without it).
    /// A method with one parameter becomes a parameterized command.
    /// </summary>
    public class MvxCommandCollectionBuilder
    {
        private const string CommandSuffix = "Command";

        public virtual IMvxCommandCollection BuildCollectionFor(object owner)
        {
            var collection = new MvxCommandCollection(owner);
            foreach (var method in owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var commandName = CommandName(method);
                var parameterCount = method.GetParameters().Length;
                if (commandName == null || method.IsSpecialName || parameterCount > 1)
                    continue;
                CreateCommand(owner, collection, method, commandName, parameterCount == 1);
            }
            return collection;
        }

        private static string CommandName(MethodInfo method)
        {
            var attribute = method.GetCustomAttribute<MvxCommandAttribute>(true);
            if (attribute != null)
                return attribute.Name ?? method.Name;
            if (method.Name.Length > CommandSuffix.Length && method.Name.EndsWith(CommandSuffix, StringComparison.Ordinal))
                return method.Name.Substring(0, method.Name.Length - CommandSuffix.Length);
            return null;
        }

        protected virtual void CreateCommand(object owner, MvxCommandCollection collection, MethodInfo commandMethod, string commandName, bool hasParameter)
        {
            var canExecuteProperty = CanExecutePropertyInfo(owner.GetType(), commandMethod);
            IMvxCommandBuilder builder = hasParameter
                ? new MvxParameterizedCommandBuilder(commandMethod, canExecuteProperty)
                : (IMvxCommandBuilder)new MvxCommandBuilder(commandMethod, canExecuteProperty);
            collection.Add(builder.ToCommand(owner), commandName, builder.CanExecutePropertyName);
        }

        /// <summary>The public bool property named by the attribute, else "Can" + the command name; null if none.</summary>
        protected PropertyInfo CanExecutePropertyInfo(Type type, MethodInfo commandMethod)
        {
            var name = commandMethod.GetCustomAttribute<MvxCommandAttribute>(true)?.CanExecutePropertyName ?? "Can" + CommandName(commandMethod);
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.PropertyType == typeof(bool) && property.GetMethod != null ? property : null;
        }

        public interface IMvxCommandBuilder
        {
            string CanExecutePropertyName { get; }
            IMvxCommand ToCommand(object owner);
        }

        public abstract class MvxBaseCommandBuilder : IMvxCommandBuilder
        {
            protected MvxBaseCommandBuilder(MethodInfo executeMethodInfo, PropertyInfo canExecutePropertyInfo)
            {
                ExecuteMethodInfo = executeMethodInfo;
                CanExecutePropertyInfo = canExecutePropertyInfo;
            }

            protected MethodInfo ExecuteMethodInfo { get; private set; }
            protected PropertyInfo CanExecutePropertyInfo { get; private set; }
            public string CanExecutePropertyName => CanExecutePropertyInfo?.Name;

            public abstract IMvxCommand ToCommand(object owner);
        }

        public class MvxCommandBuilder : MvxBaseCommandBuilder
        {
            public MvxCommandBuilder(MethodInfo executeMethodInfo, PropertyInfo canExecutePropertyInfo)
                : base(executeMethodInfo, canExecutePropertyInfo)
            {
            }

            public override IMvxCommand ToCommand(object owner)
            {
                Func<bool> canExecute = null;
                if (CanExecutePropertyInfo != null)
                    canExecute = () => (bool)CanExecutePropertyInfo.GetValue(owner);
                return new MvxCommand(() => ExecuteMethodInfo.Invoke(owner, null), canExecute);
            }
        }

        public class MvxParameterizedCommandBuilder : MvxBaseCommandBuilder
        {
            public MvxParameterizedCommandBuilder(MethodInfo executeMethodInfo, PropertyInfo canExecutePropertyInfo)
                : base(executeMethodInfo, canExecutePropertyInfo)
            {
            }

            public override IMvxCommand ToCommand(object owner)
            {
                Func<object, bool> canExecute = null;
                if (CanExecutePropertyInfo != null)
                    canExecute = ignored => (bool)CanExecutePropertyInfo.GetValue(owner);
                return new MvxCommand<object>(parameter => ExecuteMethodInfo.Invoke(owner, new[] { parameter }), canExecute);
            }
        }
    }
}
