using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaLix.Core.Helpers
{
	/// <summary>
	/// Semaphore that is waited on with await instead of blocking a thread. Waiters are released in
	/// the order they arrived.
	/// </summary>
	public class AsyncSemaphore
	{
		private static readonly Task Completed = Task.FromResult(true);
		private readonly Queue<TaskCompletionSource<bool>> _waiters = new Queue<TaskCompletionSource<bool>>();
		private int _currentCount;

		public AsyncSemaphore(int initialCount)
		{
			_currentCount = initialCount;
		}

		/// <summary>
		/// Completes at once while the count is above zero, otherwise when a Release lets this waiter in.
		/// </summary>
		public Task WaitAsync()
		{
			lock (_waiters)
			{
				if (_currentCount > 0)
				{
					--_currentCount;
					return Completed;
				}
				var waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
				_waiters.Enqueue(waiter);
				return waiter.Task;
			}
		}

		public void Release()
		{
			TaskCompletionSource<bool> toRelease = null;
			lock (_waiters)
			{
				if (_waiters.Count > 0)
					toRelease = _waiters.Dequeue();
				else
					++_currentCount;
			}
			toRelease?.SetResult(true);
		}
	}
}
