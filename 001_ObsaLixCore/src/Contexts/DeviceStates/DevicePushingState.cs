/*
 * Pushes data to the device as a cancellable operation, first pulling configuration settings from
 * the device when a full sync is required. Success and cancellation both return to the logged-in
 * state. Timeouts and other errors move to a disconnected state with a reason, and every exception
 * is rethrown. While the push runs, login and disconnect requests do nothing and property tracking
 * is skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using AsyncEnumerable = System.Collections.Async.AsyncEnumerable;
using MvvmCross.Platform.Core;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DevicePushingState : DeviceConnectedState
    {
        /// <summary>
        /// This is non-null only while OnEnterAsync runs, so CancelAsync can only affect a push
        /// that is still in progress.
        /// </summary>
        private CancellationTokenSource _pushCT;

        public override DeviceState DeviceState => DeviceState.Pushing;

        public DevicePushingState(DeviceStateBase state) : base(state)
        {
            // Cancellation is the only action offered here; the login and disconnect overrides
            // below do nothing.
            CanCancelAsync = true;
            CanDisconnectAsync = false;
            CanLoginAsync = false;
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                _pushCT = new CancellationTokenSource();

                if (DeviceContext.Device.SynchronizationMode == Devices.SynchronizationMode.FullSyncRequired)
                {
                    // Pull in Filename from the device for Push destination.  After failed sync,
                    // this will hold the concatenated filename from all Push (Sync) attempts. 
                    await DeviceContext.Device.PullConfigurationSettingsAsync(false);
                }

                await DeviceContext.Device.PushAsync(_pushCT.Token);

                DeviceContext.ChangeState(new DeviceLoggedInState(this));
            }
            catch (OperationCanceledException)
            {
                DeviceContext.ChangeState(new DeviceLoggedInState(this));
                throw;
            }
            catch (TimeoutException e)
            {
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e)));
                throw;
            }
            catch (Exception e)
            {
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e)));
                throw;
            }
            finally
            {
                // This is cleared on every exit path, so a CancelAsync call after the push ends
                // has no effect.
                _pushCT = null;
            }
        }

        public override async Task CancelAsync()
        {
            _pushCT?.Cancel();
        }

        public override async Task LoginAsync(string username, string password, bool checkCompatibility = true)
        {
        }

        public override async Task DisconnectAsync(bool shouldNotify = true)
        {
        }

        /// <summary>
        /// This completes at once without recording the change, so property edits made during a
        /// push are not tracked.
        /// </summary>
        public override Task TrackPropertyAsync(Model.DaltalinBase item, string propertyName, object newValue) =>
            Task.FromResult(true);
    }
}
