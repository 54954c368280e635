using MvvmCross.Plugins.Messenger;
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// This class allows awaiting event messages published on the messenger.
    /// Dispose to unsubscribe from the events and cancel the pending wait.
    ///
    /// Example: await asyncEvent.WaitAsync();
    /// </summary>
    public class WaitForEvent<T> : IDisposable where T : MvxMessage
    {
        private TaskCompletionSource<T> _tcs = new TaskCompletionSource<T>();
        private MvxSubscriptionToken _mid;
        private IMvxMessenger _messenger;

        public WaitForEvent(IMvxMessenger messenger, Func<T, bool> shouldHandle)
        {
            _messenger = messenger;
            // Handlers run on the main thread, so the task completes there.
            _mid = _messenger.SubscribeOnMainThread<T>(m =>
            {
                if (shouldHandle(m))
                {
                    // Unsubscribing stops later messages, and TrySetResult ignores a second matching
                    // message that was already queued before the unsubscribe.
                    _messenger.Unsubscribe<T>(_mid);
                    _tcs.TrySetResult(m);
                }
            });
        }

        public Task<T> WaitAsync()
        {
            return _tcs.Task;
        }

        /// <summary>
        /// Disposing after completion is harmless because TrySetCanceled does nothing on a finished
        /// task.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _messenger.Unsubscribe<T>(_mid);
                // TrySetCanceled makes a pending WaitAsync end as canceled instead of never
                // ending.
                _tcs.TrySetCanceled();
            }
        }
    }
}
