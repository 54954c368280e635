/*
 * Exposes MvxAsyncCommand<T> under another type name with the same two constructor shapes. Plain
 * and cancellation-aware execute delegates, the optional canExecute and the concurrency flag pass
 * to the base unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace Cirrious.MvvmCross.ViewModels
{
  public class MvxAsyncCommand2<T>
        : MvxAsyncCommand<T>
  {
    public MvxAsyncCommand2(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
      : base(execute, canExecute, allowConcurrentExecutions)
    {
    }

    public MvxAsyncCommand2(Func<T, CancellationToken, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
      : base(execute, canExecute, allowConcurrentExecutions)
    {
    }
  }
}
