/*
 * Moves a device into a disconnected state that records why the connection ended. On entry it
 * notifies the monitoring channel, stops the change processor and closes the connection, then
 * optionally shows a dialog that includes the reason.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DeviceDisconnectedWithReasonState : DeviceDisconnectedState
    {
        public IReason Reason { get; protected set; }
        public bool ShouldNotify { get; protected set; }

        public override DeviceState DeviceState { get; } = DeviceState.DisconnectedWithReason;

        /// <summary>
        /// Only the previous state's DeviceContext is used. Notification defaults to on, so callers
        /// must pass false to suppress the dialog.
        /// </summary>
        public DeviceDisconnectedWithReasonState(DeviceStateBase state, IReason reason, bool shouldNotify = true) : base(state.DeviceContext)
        {
            Reason = reason;
            ShouldNotify = shouldNotify;
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                // The null-conditional skips this step when no monitoring channel controller is
                // registered on the device.
                this.DeviceContext.Device.Controllers.Get<Devices.Controllers.IMonitoringChannelController>()?.Disconnected();
                this.DeviceContext.Device.StopSendChangesProcessor();
                // Teardown stops at the first step that throws, and the dialog is skipped. The
                // catch logs the error without rethrowing, so entering the state still completes.
                await DeviceContext.Device.DisconnectAsync();

                if (this.ShouldNotify)
                {
                    // The dialog's task is handed to Forget rather than awaited, so entry does not
                    // wait for the user to dismiss it.
                    Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync("Disconnected from your device",
                        $"You have been disconnected from your device.\n\nYour current Configuration is still loaded and you can try to\nreconnect from the Home page or continue working offline.\n\n{this.Reason} {this.Reason?.Exception?.Message}",
                        MessageDialogOptions.Affirmative,
                        new DialogSettings
                        {
                            AffirmativeButtonText = "Dismiss"
                        }).Forget();
                }
            }
            catch (Exception exception)
            {
                Mvx.TaggedError("dc", exception.Message, exception);
            }
        }

        public override string ToString()
        {
            // A null Reason interpolates as empty text, giving the base text followed by " [ ]".
            return $"{base.ToString()} [{this.Reason} {this.Reason?.Exception?.Message}]";
        }
    }
}
