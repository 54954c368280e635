namespace ObsaLix.Core.Extensions
{
	using System;
	using System.Diagnostics;
	using System.Threading;
	using System.Threading.Tasks;

	public static class TaskExtensions
	{
		/// <summary>
		/// Lets a task run on without being awaited. A failure is observed and logged, so it never
		/// surfaces as an unobserved task exception.
		/// </summary>
		public static void Forget(this Task task)
		{
			task.ContinueWith(t => Debug.WriteLine($"Forgotten task failed: {t.Exception}"),
				CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously,
				TaskScheduler.Default);
		}

		/// <summary>
		/// Awaits the task for at most the given milliseconds; past that it throws a TimeoutException
		/// carrying withMessage. A cancelled token ends the wait with OperationCanceledException.
		/// </summary>
		public static async Task TimeoutAsync(this Task task, int milliseconds, CancellationToken cancellationToken, string withMessage)
		{
			using (var delayCancel = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				var delay = Task.Delay(milliseconds, delayCancel.Token);
				if (await Task.WhenAny(task, delay).ConfigureAwait(false) != task)
				{
					cancellationToken.ThrowIfCancellationRequested();
					throw new TimeoutException(withMessage);
				}
				delayCancel.Cancel();
			}
			await task.ConfigureAwait(false);
		}

		public static async Task<T> TimeoutAsync<T>(this Task<T> task, int milliseconds, CancellationToken cancellationToken, string withMessage)
		{
			await ((Task)task).TimeoutAsync(milliseconds, cancellationToken, withMessage).ConfigureAwait(false);
			return await task.ConfigureAwait(false);
		}
	}
}
