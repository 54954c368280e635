/*
 * Carries out device-wide actions for a session that is logged in, mostly by looking up a
 * controller interface in DeviceContext.Device.Controllers and calling it. Every controller call
 * sits in the same guard: a TimeoutException or any other exception becomes a call to
 * DeviceContext.ChangeStateAsync, which moves to a DeviceDisconnectedWithReasonState built from
 * this state, a TimeoutReason or GeneralReason wrapping the exception, and the operation's name as
 * a string. Applying network or certificate settings calls no controller here; it hands control to
 * a dedicated state built from this one. A detected restart always disconnects first and only then
 * shows a dialog.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;

using ObsaLix.Core.Contexts.DeviceStates.Reasons;

using ObsaLix.Core.Extensions;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// Variant of a DeviceConnectedState, in which the user has logged into the Device,
    /// enabling more sensitive tasks, such as accessing device memory, changing device settings, etc.
    /// 
    /// The user must disconnect from the Device to log out.
    /// </summary>
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        #region Standby

        /// <summary>
        /// Takes the Device out of Standby mode.
        /// </summary>
        public override async Task ExitStandbyAsync()
        {
            // TimeoutException must be caught before Exception, or it would fall into the general
            // branch and be reported with a GeneralReason instead of a TimeoutReason.
            try
            {
                await DeviceContext.Device.Controllers.Get<ISystemController>().ExitStandbyAsync();
            }
            catch (TimeoutException timeoutException)
            {
                // A failed call does not rethrow. The caller sees the method complete normally
                // while the context has moved to the disconnected state.
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "ExitStandbyAsync");
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "ExitStandbyAsync");
            }
        }

        /// <summary>
        /// Puts the Device into Standby mode.
        /// </summary>
        public override async Task EnterStandbyAsync()
        {
            try
            {
                // This is the same guard as ExitStandbyAsync, so a failure to enter standby also
                // ends the session.
                await DeviceContext.Device.Controllers.Get<ISystemController>().EnterStandbyAsync();
            }
            catch (TimeoutException timeoutException)
            {
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "EnterStandbyAsync");
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "EnterStandbyAsync");
            }
        }

        #endregion

        #region Restarting the Unit

        /// <summary>
        /// Restarts the Device.
        /// </summary>
        public override async Task RestartUnitAsync()
        {
            try
            {
                // The task from RestartUnit is passed to Forget instead of being awaited, so this
                // method returns without waiting for the restart to finish. Only exceptions raised
                // before RestartUnit hands back its task reach the catch blocks below.
                DeviceContext.Device.Controllers.Get<ISystemController>().RestartUnit().Forget();
            }
            catch (TimeoutException timeoutException)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "RestartUnitAsync");
            }
            catch (Exception exception)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "RestartUnitAsync");
            }
        }

        /// <summary>
        /// Asks the slot controller to reboot the module of one card. Any failure disconnects the
        /// whole device, not just that slot. nameof yields the same "RebootModuleAsync" text the
        /// other methods pass as literals.
        /// </summary>
        public override async Task RebootModuleAsync(Card card)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<ISlotController>().RebootModule(card);
            }
            catch (TimeoutException timeoutException)
            {
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), nameof(RebootModuleAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(
                    new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(RebootModuleAsync));
            }
        }

        #endregion

        #region Network Settings

        /// <summary>
        /// Applies the network settings.
        /// </summary>
        public override async Task ApplyNetworkSettingsAsync()
        {
            // There is no try here. Any exception from building or entering the new state
            // propagates to the caller instead of causing a disconnect. Passing this gives the new
            // state the logged-in state it was started from.
            await DeviceContext.ChangeStateAsync(new DeviceApplyNetworkSettingsState(this), "ApplyNetworkSettingsAsync");
        }

        /// <summary>
        /// Applies the certificate settings.
        /// </summary>
        public override async Task ApplyCertificateSettingsAsync()
        {
            await DeviceContext.ChangeStateAsync(new DeviceApplyCertificateSettingsState(this), "ApplyCertificateSettingsAsync");
        }

        #endregion

        #region Console

        /// <summary>
        /// Sends a command to the Device console.
        /// </summary>
        public override async Task SendConsoleCommandAsync(string command)
        {
            try
            {
                // A command starting with '*' after trimming whitespace is sent to the device as
                // an event instead of to the console. A null command throws here, inside the try,
                // and the general catch turns it into a disconnect.
                if (command.Trim().StartsWith("*"))
                {
                    // TrimStart removes every leading asterisk, so "**ping" is sent to PokeEvent
                    // as "ping".
                    await DeviceContext.Device.PokeEvent(command.TrimStart('*'));
                }
                else
                {
                    // All other commands go to the console controller unchanged, including any
                    // surrounding whitespace.
                    await DeviceContext.Device.Controllers.Get<IConsoleController>().SendCommand(command);
                }
            }
            catch (TimeoutException timeoutException)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "SendConsoleCommandAsync");
            }
            catch (Exception exception)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "SendConsoleCommandAsync");
            }
        }

        #endregion

        #region Monitoring Channels

        /// <summary>
        /// Starts the polling slots.
        /// </summary>
        public override async Task StartPollingSlotsAsync()
        {
            try
            {
                // With ?., a null result from Get for the monitoring controller makes this a
                // silent no-op. Start is not awaited, so the catches only see exceptions thrown
                // synchronously by Get or Start.
                DeviceContext.Device.Controllers.Get<IMonitoringChannelController>()?.Start();
            }
            catch (TimeoutException timeoutException)
            {
                await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "StartPollingSlotsAsync");
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "StartPollingSlotsAsync");
            }
        }

        /// <summary>
        /// Stops the polling slots.
        /// </summary>
        public override async Task StopPollingSlotsAsync()
        {
            try
            {
                // Mirrors StartPollingSlotsAsync. If no monitoring controller is found, nothing is
                // stopped and no state change happens.
                DeviceContext.Device.Controllers.Get<IMonitoringChannelController>()?.Stop();
            }
            catch (TimeoutException timeoutException)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), "StopPollingSlotsAsync");
            }
            catch (Exception exception)
            {
				await DeviceContext.ChangeStateAsync(
					new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), "StopPollingSlotsAsync");
            }
        }

        #endregion

        /// <summary>
        /// Restart detected.
        /// </summary>
        public override async Task RestartDetectedAsync()
        {
            // These settings only replace the affirmative button's label with "Dismiss" for the
            // dialog shown below.
            DialogSettings settings = new DialogSettings();
            settings.AffirmativeButtonText = "Dismiss";

            // Unlike the error paths, this passes false as the last argument. The state change is
            // awaited first, so the device is already disconnected when the dialog appears.
            await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new RestartDetectedReason(), false), "RestartDetectedAsync");

            // The interaction service is resolved from the MvvmCross container at call time. The
            // dialog task is passed to Forget, so RestartDetectedAsync completes without waiting
            // for the user to dismiss it.
            Mvx.Resolve<Services.IInteractionService>()
              .ShowMessageDialogAsync("Restart Detected", "You have been disconnected because the Device has restarted.\n\nYour current Configuration is still loaded and you can\nreconnect from the Home page or continue working offline.",
                                      MessageDialogOptions.Affirmative, settings)
              .Forget();
        }
    }
}
