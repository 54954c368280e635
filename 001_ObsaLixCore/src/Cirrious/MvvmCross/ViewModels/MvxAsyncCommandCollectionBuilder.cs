/*
 * Extends MvvmCross's reflection-based command collection so that view-model methods returning
 * Task become async commands. CreateCommand picks one of four builders by the method's return type
 * and by whether it takes a parameter. It asks that builder for a command bound to the owner and
 * adds it to the collection with the can-execute property name. The two nested builders wrap the
 * method and the optional boolean property in delegates that reflection calls on each execute or
 * check.
 */
using System.Reflection;
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxAsyncCommandCollectionBuilder
         : MvxCommandCollectionBuilder
    {
        protected override void CreateCommand(object owner, MvxCommandCollection collection, MethodInfo commandMethod, string commandName, bool hasParameter)
        {
            var canExecuteProperty = this.CanExecutePropertyInfo(owner.GetType(), commandMethod);

            IMvxCommandBuilder commandBuilder;
            // Any return type assignable to Task, including Task<T>, counts as async; void and
            // other returns use the synchronous builders.
            if (typeof(Task).GetTypeInfo().IsAssignableFrom(commandMethod.ReturnParameter.ParameterType.GetTypeInfo()))
            {
                if (!hasParameter)
                    commandBuilder = new MvxAsyncCommandBuilder(commandMethod, canExecuteProperty);
                else
                    commandBuilder = new MvxAsyncParameterizedCommandBuilder(commandMethod, canExecuteProperty);
            }
            else
            {
                if (!hasParameter)
                    commandBuilder = new MvxCommandBuilder(commandMethod, canExecuteProperty);
                else
                    commandBuilder = new MvxParameterizedCommandBuilder(commandMethod, canExecuteProperty);
            }

            var command = commandBuilder.ToCommand(owner);
            collection.Add(command, commandName, commandBuilder.CanExecutePropertyName);
        }

        public class MvxAsyncCommandBuilder
           : MvxBaseCommandBuilder
        {
            public MvxAsyncCommandBuilder(MethodInfo executeMethodInfo, PropertyInfo canExecutePropertyInfo)
                : base(executeMethodInfo, canExecutePropertyInfo)
            {
            }

            public override IMvxCommand ToCommand(object owner)
            {
                // Reflection invokes the method with no arguments on every execution, and its
                // result is cast to Task for the command to await.
                Func<Task> executeMethod = () => (Task)this.ExecuteMethodInfo.Invoke(owner, new object[] { });

                Func<bool> canExecuteMethod = null;
                if (this.CanExecutePropertyInfo != null)
                    canExecuteMethod = () => (bool)this.CanExecutePropertyInfo.GetValue(owner, null);

                return new MvxAsyncCommand(executeMethod, canExecuteMethod);
            }
        }

        public class MvxAsyncParameterizedCommandBuilder
          : MvxBaseCommandBuilder
        {
            public MvxAsyncParameterizedCommandBuilder(MethodInfo executeMethodInfo, PropertyInfo canExecutePropertyInfo)
                : base(executeMethodInfo, canExecutePropertyInfo)
            {
            }

            public override IMvxCommand ToCommand(object owner)
            {
                Func<object, Task> executeMethod = (obj) => (Task)this.ExecuteMethodInfo.Invoke(owner, new object[] { obj});

                Func<object, bool> canExecuteMethod = null;
                if (this.CanExecutePropertyInfo != null)
                    canExecuteMethod = (ignored) => (bool)this.CanExecutePropertyInfo.GetValue(owner, null);

                // The parameter is typed object, so any bound value reaches the method as its
                // single argument.
                return new MvxAsyncCommand2<object>(executeMethod, canExecuteMethod);
            }
        }
    }
}
