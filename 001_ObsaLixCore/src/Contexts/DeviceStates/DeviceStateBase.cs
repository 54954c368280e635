using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// This is the base class for every connection state. Each operation is a virtual no-op that
    /// defaults to doing nothing, and each Can* flag defaults to false. A derived state enables
    /// only what it supports by overriding the method and setting the flag. The shared behaviour
    /// that is actually implemented here covers standby transitions, power suspend, configuration
    /// loading and property change tracking.
    /// </summary>
    public abstract class DeviceStateBase : StateBase
    {
        /// <summary>
        /// This is one minute expressed in milliseconds (60000). Both standby waits use it as their
        /// timeout.
        /// </summary>
        public int StandbyOperationTimeout { get; } = (int)TimeSpan.FromMinutes(1.0).TotalMilliseconds;

        /// <summary>
        /// Is immediate mode available given the current device state (notably device and module firmware version)
        /// </summary>
        /// <remarks>At the Core level this is always true - if immediate is not available the old code's AccessRequest method handled it automatically. New code should be written so that it knows when immedaite mode is available and take advantage of it. If immediate mode isn't available, we'll automatic handle it effectively the same way.</remarks>
        public bool IsImmediateModeAvailable { get; internal set; } = true;

        #region Device State and Context

        /// <summary>
        /// The current device state
        /// </summary>
        public virtual DeviceState DeviceState { get; }

        /// <summary>
        /// <see cref="DeviceContext"/>
        /// </summary>
        public DeviceContext DeviceContext { get; protected set; }

        #endregion Device State and Context

        /// <summary>
        /// The state keeps the context it belongs to. Transitions go through
        /// DeviceContext.ChangeStateAsync, passing this state as the previous one.
        /// </summary>
        public DeviceStateBase(DeviceContext deviceContext)
        {
            // DeviceContext is not checked for null. Every implemented method here dereferences
            // DeviceContext.Device, so a null context fails on the first call.
            DeviceContext = deviceContext;
        }

        #region Connect

        /// <summary>
        /// <see cref="CanConnectAsync"/>
        /// </summary>
        /// <param name="host">The IP address or domain name of the device</param>
        /// <param name="isSecureConnection">Secure authentication</param>
        public virtual async Task ConnectAsync(string host, bool isSecureConnection = false)
        {
        }

        /// <summary>
        /// This flag and the other Can* flags in this class stay false unless a derived state sets
        /// them.
        /// </summary>
        public bool CanConnectAsync { get; protected set; }

        #endregion Connect

        #region Disconnect

        /// <summary>
        /// <see cref="CanDisconnectAsync"/>
        /// </summary>
        /// <param name="shouldNotify">Show a disconnected message</param>
        /// <returns></returns>
        public virtual async Task DisconnectAsync(bool shouldNotify = true)
        {
        }

        public bool CanDisconnectAsync { get; protected set; }

        #endregion Disconnect

        #region Login & Logout & AutoLogout

        /// <summary>
        /// <see cref="CanLoginAsync"/>
        /// </summary>
        /// <param name="username">Account username</param>
        /// <param name="password">Account password</param>
        /// <param name="checkCompatibility">Whether we should check that the device is compatible</param>
        public virtual async Task LoginAsync(string username, string password, bool checkCompatibility = true)
        {
        }

        public bool CanLoginAsync { get; protected set; }

        /// <summary>
        /// <see cref="CanLogoutAsync"/>
        /// </summary>
        public virtual async Task LogoutAsync()
        {
        }

        public bool CanLogoutAsync { get; protected set; }

        /// <summary>
        /// <see cref="CanAutoLogoutAsync"/>
        /// </summary>
        public virtual async Task AutoLogoutAsync()
        {
        }

        public bool CanAutoLogoutAsync { get; protected set; }

        #endregion Login & Logout & AutoLogout

        #region Pull

        /// <summary>
        /// <see cref="CanPullAsync"/>
        /// </summary>
        public virtual async Task PullAsync()
        {
        }

        /// <summary>
        /// Update a single slot (bypasses the slot controller)
        /// </summary>
        public virtual async Task UpdateSlotAsync(Slot slot)
        {
            // We use state directly, rather than DeviceContext.UpdateSlotAsync (which takes backups)
            await DeviceContext.Device.Controllers.Get<ISlotController>().UpdateAsync(slot);
        }

        /// <summary>
        /// Update time (bypasses the time controller)
        /// </summary>
        public virtual async Task UpdateTimeAsync()
        {
            // We use state directly, rather than DeviceContext.UpdateTimeAsync (which takes backups)
            await DeviceContext.Device.Controllers.Get<ITimeController>().UpdateAsync();
        }

        public virtual async Task PullUserCertificateAsync()
        {
            // Unlike the operations around it, this one calls the controller directly in every
            // state. No Can* flag guards it.
            await DeviceContext.Device.Controllers.Get<IUserCertificateController>().PullAsync();
        }

        public bool CanPullAsync { get; protected set; }

        #endregion Pull

        #region Push

        /// <summary>
        /// <see cref="CanPushAsync"/>
        /// </summary>
        public virtual async Task PushAsync()
        {
        }

        public bool CanPushAsync { get; protected set; }

        #endregion Push

        #region Cancel

        /// <summary>
        /// <see cref="CanCancelAsync"/>
        /// </summary>
        public virtual async Task CancelAsync()
        {
        }

        public bool CanCancelAsync { get; protected set; }

        #endregion Cancel

        #region Push Settings

        /// <summary>
        /// <see cref="CanPushSettingsAsync"/>
        /// </summary>
        public virtual async Task PushSettingsAsync()
        {
        }

        public bool CanPushSettingsAsync { get; protected set; }

        #endregion Push Settings

        #region Push Certificate Settings

        /// <summary>
        /// <see cref="CanPushCertificateSettingsAsync"/>
        /// </summary>
        public virtual async Task PushCertificateSettingsAsync()
        {
        }

        public bool CanPushCertificateSettingsAsync { get; protected set; }

        #endregion Push Certificate Settings

        #region Back Up To SDCard

        public virtual async Task BackupToSDCardAsync()
        {
        }

        public bool CanBackupToSDCardAsync { get; protected set; }

        #endregion Back Up To SDCard

        #region Restore From SDCard

        public virtual async Task RestoreFromSDCardAsync()
        {
        }

        public bool CanRestoreFromSDCardAsync { get; protected set; }

        #endregion Restore From SDCard

        #region Restart & Restart Detected

        public virtual async Task RestartDetectedAsync()
        {
        }

        #endregion Restart & Restart Detected

        #region Take Preset

        /// <summary>
        /// <see cref="CanTakePresetAsync"/>
        /// </summary>
        public virtual async Task TakePresetAsync(PresetItem preset)
        {
        }

        /// <summary>
        /// This flag has an internal setter, not a protected one, so any code in the assembly can
        /// change it.
        /// </summary>
        public bool CanTakePresetAsync { get; internal set; }

        #endregion Take Preset

        #region Take Connector

        public virtual async Task TakeConnector(Connector connector)
        {
        }

        #endregion Take Connector

        #region Save All Settings

        /// <summary>
        /// <see cref="CanSaveAllSettingsAsync"/>
        /// </summary>
        public virtual async Task SaveAllSettingsAsync()
        {
        }

        public bool CanSaveAllSettingsAsync { get; protected set; }

        #endregion Save All Settings

        #region Save System Settings

        /// <summary>
        /// <see cref="CanSaveSystemSettingsAsync"/>
        /// </summary>
        public virtual async Task SaveSystemSettingsAsync()
        {
        }

        public bool CanSaveSystemSettingsAsync { get; protected set; }

        #endregion Save System Settings

        #region Save Live Config

        /// <summary>
        /// <see cref="CanSaveLiveConfigAsync"/>
        /// </summary>
        public virtual async Task SaveLiveConfigAsync()
        {
        }

        public bool CanSaveLiveConfigAsync { get; protected set; }

        #endregion Save Live Config

        #region Save Resources

        /// <summary>
        /// Save resources
        /// </summary>
        public virtual async Task SaveResourcesAsync()
        {
        }

        #endregion Save Resources

        #region Save FP

        /// <summary>
        /// Save Front Panel
        /// </summary>
        public virtual async Task SaveFrontPanelAsync()
        {
        }

        #endregion Save FP

        #region Factory Reset

        /// <summary>
        /// <see cref="CanFactoryResetAsync"/>
        /// </summary>
        public virtual async Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams)
        {
        }

        public bool CanFactoryResetAsync { get; protected set; }

        #endregion Factory Reset

        #region Toggle Standby & Standby

        /// <summary>
        /// Can toggle standby mode
        /// </summary>
        public virtual bool CanToggleStandbyAsync { get; protected set; } = false;

        /// <summary>
        /// Exit standby mode
        /// </summary>
        public virtual async Task ExitStandbyAsync()
        {
        }

        /// <summary>
        /// Enter standby mode
        /// </summary>
        public virtual async Task EnterStandbyAsync()
        {
        }

        /// <summary>
        /// Restart a unit
        /// </summary>
        public virtual async Task RestartUnitAsync()
        {
        }

        #endregion Toggle Standby & Standby

        #region Apply Network Settings

        /// <summary>
        /// <see cref="CanApplyNetworkSettings"/>
        /// </summary>
        /// <returns></returns>
        public virtual async Task ApplyNetworkSettingsAsync()
        {
        }

        public bool CanApplyNetworkSettings { get; protected set; }

        #endregion Apply Network Settings

        #region UI Actions

        /// <summary>
        /// Toggle the standby mode
        /// </summary>
        public void ToggleStandbyMode()
        {
            // Only StandbyMode.Off leads to entering standby. Any other mode, including On and In,
            // leads to exiting.
            if (DeviceContext.Device.Configuration.SystemSettings.StandbyMode == StandbyMode.Off)
            {
                // The call is fire-and-forget. The toggle returns before the transition finishes,
                // and any exception is not seen here.
                EnterStandbyAsync().Forget();
            }
            else
            {
                ExitStandbyAsync().Forget();
            }
        }

        #endregion UI Actions

        #region RCPMessaging Events

        /// <summary>
        /// Device power state changed notification
        /// </summary>
        /// <param name="devicePowerMode">The new power mode</param>
        public async Task DevicePowerModeChangedAsync(DevicePowerModes devicePowerMode)
        {
            // Exceptions never leave this method. They are turned into a state change instead, so
            // callers that do not await it cannot miss a failure.
            try
            {
                // Power modes other than Standby and Resuming do nothing here.
                switch (devicePowerMode)
                {
                    // Going into standby - 
                    // Perform the external state transition, wait for a standby event from the device to trigger the phone state transition back to connected
                    case DevicePowerModes.Standby:
                        // Turn on immediate mode
                        using (new Devices.SuspendImmediateMode(DeviceContext.Device))
                        {
                            // The property is set under SuspendImmediateMode, so the change is
                            // only recorded on the local model and is not pushed back to the
                            // device. The device itself reported the standby change.
                            DeviceContext.Device?.Configuration?.SystemSettings?.SetPropertyFromString(nameof(Model.SystemSettings.StandbyMode), StandbyMode.On.ToString(), true);
                        }

                        // Show progress dialog
                        using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                        {
                            progress.Title = "Entering standby";
                            progress.Message = "Your device is powering down.";
                            progress.Status = "Please wait...";
                            MvvmCross.Platform.Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);

                            // Device clean up delay
                            await Task.Delay(2000);
                        }
                        break;

                    // Coming out of standby - 
                    // Stay in the transitioning state until we see a standby resumed event from the device
                    case DevicePowerModes.Resuming:
                        // The subscription is created before the progress dialog is shown and
                        // before any await, so a power mode message that arrives quickly is not
                        // missed. The filter accepts any power mode message, not only Resumed, so
                        // the first power mode change of any kind ends the wait.
                        var waitFor = new WaitForEvent<DevicePowerModeChangedMessage>(MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>(), e => true);
                        using (waitFor)
                        {
                            // Show progress dialog
                            using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                            {
                                progress.Title = "Exiting standby";
                                progress.Message = "Your device is resuming power.";
                                progress.Status = "Please wait...";
                                MvvmCross.Platform.Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);

                                // Throws TimeoutException after StandbyOperationTimeout (60000
                                // ms). The catch below turns that into a disconnected state, so a
                                // device that never reports back is dropped rather than left
                                // waiting forever.
                                await waitFor.WaitAsync().TimeoutAsync(StandbyOperationTimeout, System.Threading.CancellationToken.None, "Timed out waiting for resuming event.");
                            }

                            // Turn off immediate mode
                            using (new Devices.SuspendImmediateMode(DeviceContext.Device))
                            {
                                // StandbyMode is set to Off only after the resume wait has
                                // finished. If the wait times out, the model keeps its earlier
                                // value and the state moves to disconnected.
                                DeviceContext.Device?.Configuration?.SystemSettings?.SetPropertyFromString(nameof(Model.SystemSettings.StandbyMode), StandbyMode.Off.ToString(), true);
                            }
                        }
                        break;
                }
            }
            catch (TimeoutException ex)
            {
                // Every failure, whether a timeout or any other exception, ends in a disconnected
                // state carrying the reason. Nothing is rethrown to the caller.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(DevicePowerModeChangedAsync));
            }
            catch (Exception ex)
            {
                // TimeoutException is caught first. A timeout therefore gets TimeoutReason, and
                // every other exception gets GeneralReason.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(DevicePowerModeChangedAsync));
            }
        }

        #endregion RCPMessaging Events

        #region Not Supported in Standby

        /// <summary>
        /// Check if a feature is not supported in standby mode
        /// </summary>
        /// <param name="featureName">The name of the feature - for example, 'Certificates'</param>
        /// <param name="featureAction">The action that user is trying to perform - for example, 'create a certificate'</param>
        /// <param name="featureConfirm">The confirm action to send if they decide to wakeup and try again - for example, 'create certificates'</param>
        public virtual async Task NotSupportInStandbyCheckAsync(string featureName, string featureAction, string featureConfirm)
        {
            // Only StandbyMode.On (the device is in standby) triggers the prompt. StandbyMode.Off
            // falls through, so the feature proceeds without any dialog.
            if (DeviceContext.Device.Configuration.SystemSettings.StandbyMode == StandbyMode.On)
            {
                if ((await MvvmCross.Platform.Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync("Not supported in standby mode", $"{featureName} is not supported in standby mode.\n\nWould you like to leave standby mode and {featureAction}?", MessageDialogOptions.AffirmativeAndNegative, new DialogSettings()
                {
                    AffirmativeButtonText = $"Yes, leave standby and {featureConfirm}",
                    NegativeButtonText = "No, stay in standby",
                })) == MessageDialogButtons.Negative)
                {
                    // The feature call is abandoned by throwing. Callers must expect
                    // OperationCanceledException when the user chooses to stay in standby.
                    throw new OperationCanceledException();
                }
                else
                {
                    // The subscription is made before ExitStandbyAsync is sent. If it were made
                    // afterwards, a Resumed message arriving during that call would be lost and
                    // the wait would run until the timeout. Only a Resumed message ends this wait.
                    var waitFor = new WaitForEvent<DevicePowerModeChangedMessage>(MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>(), e => e.DevicePowerModes == DevicePowerModes.Resumed);
                    using (waitFor)
                    {
                        await DeviceContext.Device.Controllers.Get<ISystemController>().ExitStandbyAsync();
                        // This returns once the device has resumed. After it, the caller's
                        // operation continues in the same call as if standby had never applied. On
                        // timeout the TimeoutException reaches the caller, because nothing here
                        // catches it.
                        await waitFor.WaitAsync().TimeoutAsync(StandbyOperationTimeout, System.Threading.CancellationToken.None, "Timed out waiting for resumed event.");
                    }
                }
            }
        }

        #endregion Not Supported in Standby

        #region Apply Certificate Settings

        /// <summary>
        /// <see cref="CanApplyCertificateSettings"/>
        /// </summary>
        public virtual async Task ApplyCertificateSettingsAsync()
        {
        }

        public bool CanApplyCertificateSettings { get; protected set; }

        #endregion Apply Certificate Settings

        #region Power Changed

        /// <summary>
        /// Device power state notification
        /// </summary>
        /// <param name="powerMode">The new power mode</param>
        public virtual async Task PowerChangedAsync(PowerModes powerMode)
        {
            // Only Suspend is handled. Every other power mode is ignored.
            if (powerMode == PowerModes.Suspend)
            {
                // Disconnecting happens before the state changes and passes false, so the generic
                // disconnect message is not shown. The disconnected state that follows carries the
                // suspend reason instead.
                await DeviceContext.DisconnectAsync(false);
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new PowerChangedReason(powerMode), true), nameof(PowerChangedAsync));
            }
        }

        #endregion Power Changed

        #region Send Console Command

        /// <summary>
        /// Send console command
        /// </summary>
        /// <param name="command">The console command text</param>
        public virtual async Task SendConsoleCommandAsync(string command)
        {
        }

        #endregion Send Console Command

        #region Slot Polling

        public virtual async Task StartPollingSlotsAsync()
        {
        }

        public virtual async Task StopPollingSlotsAsync()
        {
        }

        #endregion Slot Polling

        #region Config Files

        /// <summary>
        /// Load a configuration
        /// </summary>
        /// <param name="configuration"></param>
        public virtual async Task LoadConfigurationAsync(CORIOmaster configuration)
        {
            // The new configuration replaces the old one before the change list is reset. Property
            // messages from items of the old configuration no longer match Device.Configuration,
            // so they are ignored.
            DeviceContext.Device.Configuration = configuration;

            // Reset remote change tracking
            DeviceContext.Device.ResetChangeList();

            // Assume the device contains absolutely nothing and we need to send the configuration all over again
            DeviceContext.Device.SynchronizationMode = SynchronizationMode.FullSyncRequired;
        }

        /// <summary>
        /// Check device compatibility
        /// </summary>
        /// <param name="modelNumber">The model number to check against</param>
        public virtual async Task CheckDeviceCompatibilityWithAsync(string modelNumber)
        {
        }

        #endregion Config Files

        #region Property Changed Messages

        /// <summary>
        /// Push an item or value based on a property
        /// </summary>
        /// <param name="item">The <see cref="DaltalinBase"/> item whose property we will push</param>
        /// <param name="propertyName">The property name on <see cref="item"/></param>
        public virtual async Task PushPropertyAsync(DaltalinBase item, string propertyName, object newValue, bool alwaysSend = false)
        {
        }

        /// <summary>
        /// Track a property change from <see cref="PropertyChangedMessage"/> used for remote change detection
        /// </summary>
        /// <param name="item">The <see cref="DaltalinBase"/> item that changed</param>
        /// <param name="propertyName">The property name</param>
        /// <param name="newValue">The new value</param>
        public virtual async Task TrackPropertyAsync(DaltalinBase item, string propertyName, object newValue)
        {
            // The device decides whether the edit counts. Edits it rejects are neither pushed nor
            // tracked.
            if (DeviceContext.Device.ShouldTrackProperty(item, propertyName, newValue))
            {
                // The push is awaited before any tracking, so a failure during the push skips
                // tracking. Exceptions propagate to the caller; in PropertyChangedMessage they
                // lead to disconnection.
                await PushPropertyAsync(item, propertyName, newValue);

                // Change tracking only applies in ChangesOnly mode. In FullSyncRequired mode the
                // whole configuration is sent anyway, so per-property tracking is skipped.
                if (DeviceContext.Device.SynchronizationMode == SynchronizationMode.ChangesOnly)
                {
                    // Tracking is not awaited. Its exceptions do not reach the catch blocks in
                    // PropertyChangedMessage.
                    DeviceContext.Device.TrackIfChangesNeedSending(item, propertyName, item.HasChanged(propertyName), newValue).Forget();
                }
            }
        }

        /// <summary>
        /// Called when a property changes
        /// </summary>
        public virtual async Task PropertyChangedMessage(PropertyChangedMessage obj)
        {
            // Messages from items that belong to any configuration other than the device's current
            // one are dropped. This stops edits to loaded or old models from being pushed to this
            // device.
            if (obj.Sender is DaltalinBase item && item.Configuration == DeviceContext.Device.Configuration)
            {
                // Any failure while tracking or pushing ends the connection. A timeout gets
                // TimeoutReason and every other exception gets GeneralReason.
                try
                {
                    // Track remote changes - this happens even in tranisitory states like transferring, as it is for tracking edits the user slips in while this is happening
                    await TrackPropertyAsync(item, obj.PropertyName, obj.NewValue);
                }
                catch (TimeoutException ex)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PropertyChangedMessage));
                }
                catch (Exception ex)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PropertyChangedMessage));
                }
            }
            return;
        }

        /// <summary>
        /// Called when changes have been accepted by the user
        /// </summary>
        public virtual async Task PropertyAcceptedChangedMessage(PropertyAcceptedChangeMessage obj)
        {
            // The same ownership filter as PropertyChangedMessage applies here. Only items of the
            // current configuration clear their pending change.
            if (obj.Sender is DaltalinBase item && item.Configuration == DeviceContext.Device.Configuration)
            {
                try
                {
                    // Passing false with a null value marks the accepted property as having
                    // nothing left to send. Unlike in TrackPropertyAsync, this call is awaited, so
                    // its failures are caught below.
                    await DeviceContext.Device.TrackIfChangesNeedSending(item, obj.PropertyName, false, null);
                }
                catch (TimeoutException ex)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PropertyAcceptedChangedMessage));
                }
                catch (Exception ex)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PropertyAcceptedChangedMessage));
                }
            }
        }

        #endregion Property Changed Messages

        #region Supported Features

        #region Preview Images

        public virtual async Task<IList<string>> ListDirectoriesAsync(Media4KInputCard media4KInputCard, string providerPath, string path, int filter, int offset, int pageSize, System.Threading.CancellationToken ct)
        {
            // The default is an empty list rather than null, so callers can enumerate the result
            // in any state.
            return new List<string>();
        }

        #endregion Preview Images

        #region Manage Active Queue

        /// <summary>
        /// Get list of active queue items
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        /// <returns>Current active queue items</returns>
        public virtual async Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector)
        {
            // The default is an empty list rather than null, so callers can enumerate the result
            // in any state.
            return new List<IActiveQueueItem>();
        }

        /// <summary>
        /// Play the active queue
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        public virtual async Task ActiveQueuePlayAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Stop the active queue
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        public virtual async Task ActiveQueueStopAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Pause the active queue
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        public virtual async Task ActiveQueuePauseAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Next item in the active queue
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        public virtual async Task ActiveQueueNextAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Previous item in the active queue
        /// </summary>
        /// <param name="connector">The connector channel to get the items for</param>
        public virtual async Task ActiveQueuePreviousAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Add item to the active queue
        /// </summary>
        /// <param name="connector">The connector channel to add the item to</param>
        /// <param name="item">The item to add</param>
        public virtual async Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex)
        {
        }

        /// <summary>
        /// Move item to a different position in the active queue
        /// </summary>
        /// <param name="connector">The connector channel to add the item to</param>
        /// <param name="fromIndex">The index of the item to move</param>
        /// <param name="toIndex">The target index of the item to move</param>
        public virtual async Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex)
        {
        }

        /// <summary>
        /// Remove item from the active queue
        /// </summary>
        /// <param name="connector">The connector channel to remove the item to</param>
        /// <param name="removeIndex">The index of the item to remove</param>
        public virtual async Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex)
        {
        }

        /// <summary>
        /// Edit an item in the active queue
        /// </summary>
        /// <param name="connector">The connector channel to edit the item on</param>
        /// <param name="item">The updated item</param>
        public virtual async Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item)
        {
        }

        /// <summary>
        /// Clear items from the active queue
        /// </summary>
        /// <param name="connector">The connector channel to clear</param>
        public virtual async Task ActiveQueueClearAsync(Media4KInputConnector connector)
        {
        }

        /// <summary>
        /// Update properties from the active queue
        /// </summary>
        /// <param name="connector">The connector channel to clear</param>
        public virtual async Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector connector)
        {
        }

        #endregion Manage Active Queue

        #region Manage AVIP Cards

        /// <summary>
        /// Can push card settings to the device
        /// </summary>
        public virtual bool CanPushAvipCardSettingsAsync { get; protected set; } = false;

        /// <summary>
        /// Push card setting to the device
        /// </summary>
        /// <param name="card">The AVIP card to push</param>
        public virtual async Task PushAvipCardSettingsAsync(Media4KInputCard card)
        {
        }

        /// <summary>
        /// Pull card setting from the device
        /// </summary>
        /// <param name="card">The AVIP card to pull</param>
        public virtual async Task PullAvipCardSettingsAsync(Media4KInputCard card)
        {
        }

        #endregion Manage AVIP Cards

        #region Manage IPStreams

        /// <summary>
        /// Update Resources IPStreams
        /// </summary>
        /// <returns></returns>
        public virtual async Task UpdateResourcesIPStreamsAsync()
        {
        }

        #endregion Manage IPStreams

        #region Manage Playlists

        #region PlaylistController Interface

        #region Edit Controller

        public virtual async Task UpdateResourcesPlaylistsAsync()
        {
        }

        #endregion Edit Controller

        #region Playlist Interface

        #region Item Modification and Retrieval

        /// <summary>
        /// Get playlist items
        /// </summary>
        /// <param name="playlist">The playlist to get the items for</param>
        /// <returns>Current playlist items</returns>
        public virtual async Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist)
        {
            // The default is an empty list rather than null, so callers can enumerate the result
            // in any state.
            return new List<IActiveQueueItem>();
        }

        /// <summary>
        /// Remove item
        /// </summary>
        /// <param name="playlist">The playlist to remove the item from</param>
        /// <param name="removeIndex">The index of the item to remove</param>
        public virtual async Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex)
        {
        }

        /// <summary>
        /// Add item
        /// </summary>
        /// <param name="playlist">The playlist to add the item to</param>
        /// <param name="item">The item to add</param>
        /// <param name="insertIndex">The index of where to add the item</param>
        public virtual async Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex)
        {
        }

        /// <summary>
        /// Move item
        /// </summary>
        /// <param name="playlist">The playlist to add the item to</param>
        /// <param name="fromIndex">The index of the item to move</param>
        /// <param name="toIndex">The target index of the item to move</param>
        public virtual async Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex)
        {
        }

        /// <summary>
        /// Edit item
        /// </summary>
        /// <param name="playlist">The playlist to edit the item on</param>
        /// <param name="item">The updated item</param>
        public virtual async Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item)
        {
        }

        /// <summary>
        /// Clear items
        /// </summary>
        /// <param name="playlist">The playlist to clear the items from</param>
        public virtual async Task PlaylistClearItemsAsync(Playlist playlist)
        {
        }

        #endregion Item Modification and Retrieval

        #region Upkeep

        /// <summary>
        /// Load playlist
        /// </summary>
        /// <param name="playlist">The playlist to load</param>
        /// <param name="channel">The channel to load it on</param>
        /// <param name="startPlayback">Begin playback after loading the playlist</param>
        public virtual async Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback = false)
        {
        }

        /// <summary>
        /// Remove playlist from the device
        /// </summary>
        /// <param name="playlist">The playlist to remove</param>
        public virtual async Task PlaylistRemoveAsync(Playlist playlist)
        {
        }

        /// <summary>
        /// Clear saved playlists
        /// </summary>
        public virtual async Task ClearSavedPlaylistsAsync()
        {
        }

        /// <summary>
        /// Save playlist
        /// </summary>
        /// <param name="playlist">The playlist to save</param>
        public virtual async Task PlaylistSaveAsync(Playlist playlist)
        {
        }

        #endregion Upkeep

        #endregion Playlist Interface

        #endregion PlaylistController Interface

        #region Manage Playlists (Legacy Model)

        /// <summary>
        /// Can manage playlists given the current device state
        /// </summary>
        public bool CanManagePlaylists { get; protected set; } = false;

        #endregion Manage Playlists (Legacy Model)

        #endregion Manage Playlists

        #region Manage Saved IPStreams

        public virtual async Task ClearSavedIPStreamsAsync()
        {
        }

        #endregion Manage Saved IPStreams

        #region Event Categories

        public virtual async Task SubscribeToEventCategoryAsync(string categoryID)
        {
        }

        public virtual async Task UnsubscribeToEventCategoryAsync(string categoryID)
        {
        }

        #endregion Event Categories

        #region Reboot module

        /// <summary>
        /// Reboot a module
        /// </summary>
        /// <param name="card">The module card to reboot the module on</param>
        public virtual async Task RebootModuleAsync(Card card)
        {
        }

        #endregion Reboot module

        #region Clone Model Save Button Mapping

        /// <summary>
        /// Unlike most Can* flags, this one has a public setter, so code outside the state class
        /// can change it.
        /// </summary>
        public bool CanSaveFrontPanelButtonMappingAsync { get; set; } = false;

        /// <summary>
        /// Save front panel button mapping
        /// </summary>
        public virtual async Task SaveFrontPanelButtonMappingAsync()
        {
        }

        #endregion Clone Model Save Button Mapping

        #region Clone Model Save Settings

        /// <summary>
        /// Unlike most Can* flags, this one has a public setter, so code outside the state class
        /// can change it.
        /// </summary>
        public bool CanSaveFrontPanelSettingsAsync { get; set; } = false;

        /// <summary>
        /// Save front panel settings
        /// </summary>
        public virtual async Task SaveFrontPanelSettingsAsync()
        {
        }
        
        public virtual async Task AvipDeleteItem(Media4KInputCard card, string providerPath, string itemPath)
        {
        }

        #endregion Clone Model Save Settings

        #region UI Avip

        public virtual async Task PullAvipCardInternalStorageSettingsAsync(Media4KInputCard card)
        {
        }

        #endregion UI Avip

        #region AVIP SDCard Creation and Directory Modification

        public virtual async Task AvipCreateDirectory(Media4KInputCard card, string providerPath, string folderPath)
        {
        }

        #endregion AVIP SDCard Creation and Directory Modification

        #region AVIP Item Modifications
        
        public virtual async Task AvipRenameItem(Media4KInputCard card, string providerPath, string path, string sourceName, string destinationName)
        {
        }

        public virtual async Task AvipMoveItem(Media4KInputCard card, string providerPath, string source, string destination)
        {
        }

        public virtual async Task AvipCopyItem(Media4KInputCard card, string providerPath, string source, string destination)
        {
        }

        #endregion AVIP Item Modifications

        #region Upgrade Utilities

        /// <summary>
        /// Update a modules firmware
        /// </summary>
        /// <param name="card">The module to update</param>
        public virtual async Task UpdateModuleOperationAsync(Card card)
        {
        }

        #endregion Upgrade Utilities

        #region Output Profile Modification

        /// <summary>
        /// Exchange output profile region instances
        /// </summary>
        /// <param name="currentRegion">The current region instance</param>
        /// <param name="newRegion">The new region instance</param>
        public virtual async Task ExchangedRegions(Region currentRegion, Region newRegion)
        {
        }

        #endregion Output Profile Modification

        #region Put Save Load

        /// <summary>
        /// Put / save <see cref="DaltalinBase"/> item
        /// </summary>
        /// <param name="item">The item to put</param>
        /// <param name="autoAccept">Automatically send the item to the device</param>
        /// <returns></returns>
        public virtual async Task PutObject(DaltalinBase item, bool autoAccept)
        {
        }

        #endregion Put Save Load

        #region User Certificate


        public virtual async Task UpdateUserCertificateAsync()
        {
        }

        /// <summary>
        /// Remove the user certificate
        /// </summary>
        public virtual async Task RemoveUserCertificateAsync()
        {
        }
        #endregion

        #region EncryptionKey 

        /// <summary>
        /// Get the encrpytion key
        /// </summary>
        public virtual async Task<string> GetEncrpytionKey()
        {
            // The base state returns an empty string rather than null, so callers can use the
            // result without a null check.
            return string.Empty;
        }

        #endregion

        #region TFTP Service Operations

        public virtual async Task StartTftpServiceAsync()
        {
        }

        public virtual async Task StopTftpServiceAsync()
        {
        }

        #endregion TFTP Service Operations

        #endregion Supported Features
    }
}
