using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.Core.Helpers
{
	/// <summary>
	/// Lets one party pause work that another party runs: the worker awaits
	/// Token.WaitWhilePausedAsync() between steps, and setting IsPaused holds it there until it is
	/// cleared. The media browser pauses its directory listing this way while a file operation runs.
	/// </summary>
	public class PauseTokenSource
	{
		private static readonly Task NotPaused = Task.FromResult(true);
		private TaskCompletionSource<bool> _paused;

		public bool IsPaused
		{
			get { return Volatile.Read(ref _paused) != null; }
			set
			{
				if (value)
				{
					Interlocked.CompareExchange(ref _paused, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), null);
				}
				else
				{
					// Resuming completes the task the waiting workers hold.
					Interlocked.Exchange(ref _paused, null)?.SetResult(true);
				}
			}
		}

		public PauseToken Token => new PauseToken(this);

		internal Task WaitWhilePausedAsync()
		{
			return Volatile.Read(ref _paused)?.Task ?? NotPaused;
		}
	}

	/// <summary>
	/// The worker's side of a PauseTokenSource.
	/// </summary>
	public class PauseToken
	{
		private readonly PauseTokenSource _source;

		public PauseToken(PauseTokenSource source)
		{
			_source = source;
		}

		public Task WaitWhilePausedAsync()
		{
			return _source.WaitWhilePausedAsync();
		}
	}

	/// <summary>
	/// Pauses the source for the lifetime of a using block: paused on construction, resumed on Dispose.
	/// </summary>
	public class PauseAsyncTask : IDisposable
	{
		private readonly PauseTokenSource _source;

		public PauseAsyncTask(PauseTokenSource source)
		{
			_source = source;
			_source.IsPaused = true;
		}

		public void Dispose()
		{
			_source.IsPaused = false;
		}
	}
}
