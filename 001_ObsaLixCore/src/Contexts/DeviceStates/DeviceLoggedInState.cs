/*
 * The device's logged-in stage, as one state in a state machine that a DeviceContext drives by
 * swapping state objects through ChangeStateAsync. The constructor turns on every logged-in
 * capability flag. Pull, push, SD card backup and restore, and preset recall each hand this state
 * to a dedicated state object as its predecessor. Logout, disconnect and the two settings pushes
 * call the device directly. On any exception they move to a disconnected state whose reason object
 * tells a timeout apart from any other failure.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        /// <summary>
        /// The state identifier this object reports for the LoggedIn stage.
        /// </summary>
        public override DeviceState DeviceState { get; } = DeviceState.LoggedIn;

        /// <summary>
        /// Every logged-in operation is enabled; logging in again is not.
        /// </summary>
        public DeviceLoggedInState(DeviceStateBase state) : base(state)
        {
            CanLoginAsync = false;
            CanLogoutAsync = true;
            CanAutoLogoutAsync = true;
            CanPullAsync = true;
            CanPushAsync = true;
            CanPushSettingsAsync = true;
            CanPushCertificateSettingsAsync = true;
            CanBackupToSDCardAsync = true;
            CanRestoreFromSDCardAsync = true;
            CanTakePresetAsync = true;
            CanSaveAllSettingsAsync = true;
            CanSaveSystemSettingsAsync = true;
            CanSaveLiveConfigAsync = true;
            CanFactoryResetAsync = true;
            CanToggleStandbyAsync = true;
            CanApplyNetworkSettings = true;
            CanApplyCertificateSettings = true;
            CanPushAvipCardSettingsAsync = true;
            CanManagePlaylists = true;
            CanSaveFrontPanelButtonMappingAsync = true;
            CanSaveFrontPanelSettingsAsync = true;
        }

        /// <summary>
        /// An edit of the device's configuration goes to the device's change sender, which sends
        /// it at once in immediate mode and otherwise leaves it for the next push.
        /// </summary>
        public override Task PushPropertyAsync(DaltalinBase item, string propertyName, object newValue, bool alwaysSend = false)
        {
            // Nothing is caught here, so a failure from the device reaches the caller rather than
            // causing a state change as the other device calls in this class do.
            return DeviceContext.Device.PushPropertyAsync(item, propertyName, newValue, alwaysSend);
        }

        public override async Task LogoutAsync()
        {
            try
            {
                // The move to the plain connected state happens only after the device logout
                // returns without throwing. That state keeps the connection but drops the
                // logged-in operations.
                await DeviceContext.Device.LogoutAsync();
                await DeviceContext.ChangeStateAsync(new DeviceConnectedState(this), nameof(LogoutAsync));
            }
            catch (TimeoutException exception)
            {
                // LogoutAsync always asks for notification on failure, while DisconnectAsync
                // passes on its caller's flag.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exception), true), nameof(LogoutAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(LogoutAsync));
            }
        }

        public override async Task DisconnectAsync(bool shouldNotify)
        {
            try
            {
                // The device is logged out before it is disconnected. If the logout throws,
                // DisconnectAsync on the device is skipped, but the state still ends as
                // disconnected with a timeout or general reason.
                await DeviceContext.Device.LogoutAsync();
                await DeviceContext.Device.DisconnectAsync();
                // A clean disconnect is recorded as a user action and notifies only when
                // shouldNotify is true.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new UserActionReason(), shouldNotify), nameof(DisconnectAsync));
            }
            catch (TimeoutException exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exception), shouldNotify), nameof(DisconnectAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), shouldNotify), nameof(DisconnectAsync));
            }
        }

        public override async Task PullAsync()
        {
            // Pulling runs in its own state, which receives this state as its predecessor.
            await DeviceContext.ChangeStateAsync(new DevicePullingState(this), nameof(PullAsync));
        }

        public override async Task PushAsync()
        {
            await DeviceContext.ChangeStateAsync(new DevicePushingState(this), nameof(PushAsync));
        }

        public override async Task PushSettingsAsync()
        {
            try
            {
                // On success no state change is made, so the device stays logged in. Any exception
                // instead drops it to disconnected with notification on.
                await DeviceContext.Device.PushSettingsAsync();
            }
            catch (TimeoutException exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exception), true), nameof(PushSettingsAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(PushSettingsAsync));
            }
        }

        public override async Task PushCertificateSettingsAsync()
        {
            try
            {
                // Follows the same pattern as PushSettingsAsync, applied to the certificate
                // settings.
                await DeviceContext.Device.PushCertificateSettingsAsync();
            }
            catch (TimeoutException exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exception), true), nameof(PushCertificateSettingsAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(PushCertificateSettingsAsync));
            }
        }

        public override async Task BackupToSDCardAsync()
        {
            // Backup and restore each run in a dedicated state that is built from this one.
            await DeviceContext.ChangeStateAsync(new DeviceBackingUpToSDCardState(this), nameof(BackupToSDCardAsync));
        }

        public override async Task RestoreFromSDCardAsync()
        {
            await DeviceContext.ChangeStateAsync(new DeviceRestoringFromSDCardState(this), nameof(RestoreFromSDCardAsync));
        }

        public override async Task TakePresetAsync(PresetItem preset)
        {
            // The chosen preset is passed to the state that applies it.
            await DeviceContext.ChangeStateAsync(new DeviceTakingPresetState(this, preset), nameof(TakePresetAsync));
        }

        public override async Task AutoLogoutAsync()
        {
            // These dialog settings are used only by the message dialog below and not by the state
            // change.
            var settings = new DialogSettings();
            settings.AffirmativeButtonText = "Dismiss";
            // The disconnected state is created with notification off, and the user is told
            // through the dialog that follows instead.
            await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new AutoLogoutReason(), false), nameof(AutoLogoutAsync));
            // The dialog task is handed to Forget instead of being awaited, so AutoLogoutAsync
            // finishes once the state has changed, without waiting for the user to dismiss it.
            Mvx.Resolve<IInteractionService>()
                .ShowMessageDialogAsync("Auto Logout Detected", "You have been Auto Logged Out due to your current settings.\n\nYour current Configuration is still loaded and you can\nreconnect from the Home page or continue working offline.", MessageDialogOptions.Affirmative, settings)
                .Forget();
        }
    }
}
