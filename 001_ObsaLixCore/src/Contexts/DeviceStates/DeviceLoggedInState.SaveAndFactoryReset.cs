/*
 * The logged-in device state forwards connector, save and factory-reset requests to controllers
 * fetched from the device's controller collection. Each save method awaits one controller call. If
 * that call throws, the method moves the device context into a disconnected-with-reason state,
 * tagged with the method name, and does not rethrow. A TimeoutException records a timeout reason
 * and any other exception records a general reason. Factory reset runs the chosen clear steps,
 * restarts the unit, switches to a factory-reset disconnected state, then shows a message without
 * waiting for it.
 */
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        /// <summary>
        /// There is no try/catch here, so a failure in PushConnectorAsync reaches the caller and
        /// the state is left unchanged.
        /// </summary>
        public override async Task TakeConnector(Connector connector)
        {
            await DeviceContext.Device.Controllers.Get<ISlotController>().PushConnectorAsync(connector);
        }

        public override async Task SaveAllSettingsAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<ISystemController>().SaveAllSettings();
            }
            catch (TimeoutException te)
            {
                // The TimeoutException catch must stay above the general Exception catch, because
                // C# rejects a broader catch placed before a narrower one.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(SaveAllSettingsAsync)}");
            }
            catch (Exception ex)
            {
                // The exception is swallowed after the state change, so the caller sees the task
                // complete normally and learns of the failure only through the new state.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(SaveAllSettingsAsync)}");
            }
        }

        /// <summary>
        /// The system controller is asked to save only its system settings, using the same error
        /// handling as SaveAllSettingsAsync.
        /// </summary>
        public override async Task SaveSystemSettingsAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<ISystemController>().SaveSystemSettings();
            }
            catch (TimeoutException te)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(SaveSystemSettingsAsync)}");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(SaveSystemSettingsAsync)}");
            }
        }

        public override async Task SaveLiveConfigAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<ISystemController>().SaveLiveConfig();
            }
            catch (TimeoutException te)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(SaveLiveConfigAsync)}");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(SaveLiveConfigAsync)}");
            }
        }

        /// <summary>
        /// Resources are saved through their own controller rather than the system controller.
        /// </summary>
        public override async Task SaveResourcesAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IResourcesController>().Save();
            }
            catch (TimeoutException te)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(SaveResourcesAsync)}");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(SaveResourcesAsync)}");
            }
        }

        public override async Task SaveFrontPanelAsync()
        {
            try
            {
                // A front panel controller may be absent. In that case the null-conditional call
                // yields null and the coalesce supplies a completed task, so nothing is saved and
                // no state change occurs.
                await (DeviceContext.Device.Controllers.Get<IFrontPanelController>()?.Save() ?? Task.FromResult(true));
            }
            catch (TimeoutException te)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(SaveFrontPanelAsync)}");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(SaveFrontPanelAsync)}");
            }
        }

        /// <summary>
        /// The DeviceLoggedInState FactoryResetAsync method does not need to 
        /// clear the AppSettings.Default.DeviceName, becuase reading the device 
        /// after reboot will retrieve the factory settings anyway. If the failed 
        /// and thus do not restart, the user will either need to power cycle 
        /// the device or reload the factory settings for themselves.
        /// </summary>
        public override async Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams)
        {
            try
            {
                // Each flag is checked on its own, in the order settings, presets, playlists, IP
                // streams. If one step throws, the later steps and the restart are skipped and the
                // catch blocks handle the failure. Steps that already ran are not undone.
                if (shouldClearSettings)
                    await DeviceContext.Device.Controllers.Get<ISystemController>().ClearSettingsAsync();
                if (shouldClearPresets)
                    await DeviceContext.Device.Controllers.Get<IStoryboardController>().RemovePresetFiles();
                if (shouldClearPlaylists)
                    await DeviceContext.Device.Controllers.Get<IPlaylistController>().ClearSavedAsync();
                if (shouldClearIPStreams)
                    await DeviceContext.Device.Controllers.Get<IIPStreamsController>().ClearSavedAsync();

                // The restart is sent even when all four flags are false, so a reset with nothing
                // selected still reboots the unit.
                await DeviceContext.Device.Controllers.Get<ISystemController>().RestartUnit();

                var dialogSettings = new DialogSettings
                {
                    AffirmativeButtonText = "Dismiss"
                };
                // The state change is awaited first, so the context is already disconnected when
                // the message dialog appears.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new FactoryResetReason(), false), $"{nameof(FactoryResetAsync)}");
                // The dialog task is handed to Forget rather than awaited, so FactoryResetAsync
                // finishes without waiting for the user to press Dismiss.
                Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync("Factory Reset", "Your device has been Factory Reset and you will need to do one of following:\n\n    • Login and Read from your Device\n    • Load a Configuration from a file\n    • Create an Offline Configuration", MessageDialogOptions.Affirmative, dialogSettings).Forget();
            }
            catch (TimeoutException te)
            {
                // A timeout here, including one during the restart, replaces the factory-reset
                // reason with a timeout reason, even though some clear steps may already have run.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te)), $"{nameof(FactoryResetAsync)}");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex)), $"{nameof(FactoryResetAsync)}");
            }
        }
    }
}
