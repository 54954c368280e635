/*
 * Completes one shared task with false once the timeout passes without a Poke. Each Poke cancels
 * the running delay and starts a new one, and WaitAsync pokes and then returns that task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.Core.Helpers
{
	public class AsyncKeepAlive
	{
		private TaskCompletionSource<bool> _waiter = new TaskCompletionSource<bool>();
		private int _timeout;
		private CancellationTokenSource _ctsResetDelay;

		public AsyncKeepAlive(int timeout)
		{
			_timeout = timeout;
		}

		public Task WaitAsync()
		{
			Poke();
			return _waiter.Task;
		}

		public void Poke()
		{
			if (_ctsResetDelay != null)
				_ctsResetDelay.Cancel();

			_ctsResetDelay = new CancellationTokenSource();

			// A cancelled delay never reaches the completion, because the continuation runs only
			// OnlyOnRanToCompletion.
			Task.Delay(_timeout, _ctsResetDelay.Token).ContinueWith(t =>  
			{
				if (!_waiter.Task.IsCompleted)
					_waiter.SetResult(false);
			},
			CancellationToken.None,
			TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion,
			TaskScheduler.Default);
		}
	}
}
