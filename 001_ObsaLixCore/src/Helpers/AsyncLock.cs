using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.Core.Helpers
{
	/// <summary>
	/// Provides a mutually exclusive lock that can be used to asynchronously block code execution.
	/// </summary>
	public class AsyncLock
	{
		private readonly AsyncSemaphore _semaphore;
		private readonly Task<Releaser> _releaser;

		/// <summary>
		/// Initializes a new instance of the <see cref="AsyncLock"/> class.
		/// </summary>
		public AsyncLock()
		{
			// A count of one lets only one holder in at a time.
			_semaphore = new AsyncSemaphore(1);
			// A completed task is cached so that uncontended acquires can reuse it.
			_releaser = Task.FromResult(new Releaser(this));
		}

		/// <summary>
		/// Asynchronously acquires the lock.
		/// </summary>
		/// <returns>A task that returns the lock synchronisation object when the lock has been acquired.</returns>
		public Task<Releaser> LockAsync()
		{
			var wait = _semaphore.WaitAsync();
			// When the semaphore is free, the wait is already done and the cached releaser is
			// returned without allocating. Otherwise a releaser is built once the wait finishes.
			return wait.IsCompleted ?
				_releaser :
				wait.ContinueWith((_, state) => new Releaser((AsyncLock)state),
					this, CancellationToken.None,
					TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		}

		/// <summary>
		/// Defines the disposable lock handle returned by <see cref="LockAsync"/>.
		/// </summary>
		public struct Releaser : System.IDisposable
		{
			private readonly AsyncLock _toRelease;

			internal Releaser(AsyncLock toRelease)
			{
				_toRelease = toRelease;
			}

			/// <summary>
			/// Releases the lock.
			/// </summary>
			public void Dispose()
			{
				// A default Releaser holds no lock, so disposing it does nothing.
				if (_toRelease != null)
					_toRelease._semaphore.Release();
			}
		}
	}
}
