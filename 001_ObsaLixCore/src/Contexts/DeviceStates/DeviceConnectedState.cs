/*
 * Represents a device that is connected but not yet logged in, as one state in a machine that
 * DeviceContext switches between. Entering the state starts the device's send-changes processor in
 * the background. LoginAsync runs a fixed sequence: authenticate, read the model number, reconcile
 * the loaded configuration, set up the product, pull settings, then move to the logged-in state.
 * Whenever disconnect, login or configuration loading fails, the context moves to a
 * disconnected-with-reason state that matches the exception type, and the exception is rethrown to
 * the caller.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DeviceConnectedState : DeviceStateBase
    {
        public override DeviceState DeviceState { get; } = DeviceState.Connected;

        /// <summary>
        /// Takes the DeviceContext from the state being left, so every state shares one context.
        /// </summary>
        public DeviceConnectedState(DeviceStateBase state)
            : base(state.DeviceContext)
        {
            CanDisconnectAsync = true;
            CanLoginAsync = true;
        }

        protected override async Task OnEnterAsync()
        {
            // Not awaited, so entering the state does not wait for the processor. Nothing observes
            // this task, so StartSendChangesProcessorAsync must handle its own failures.
            StartSendChangesProcessorAsync().Forget();
        }

        public async Task StartSendChangesProcessorAsync()
        {
            try
            {
                await DeviceContext.Device.StartSendChangesProcessorAsync();
            }
            catch (TimeoutException timeoutException)
            {
                // These failures are not rethrown because no caller awaits this method. The state
                // change, with notification on, is the only way a failure becomes visible.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), nameof(StartSendChangesProcessorAsync));
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(StartSendChangesProcessorAsync));
            }
        }

        public override async Task DisconnectAsync(bool shouldNotify = true)
        {
            try
            {
                await DeviceContext.Device.DisconnectAsync();
                // The state changes to disconnected only after the device disconnect succeeds.
                // shouldNotify is passed on unchanged.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new UserActionReason(), shouldNotify), nameof(DisconnectAsync));
            }
            catch (TimeoutException timeoutException)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), shouldNotify), nameof(DisconnectAsync));
                // The state is already disconnected when the exception reaches the caller.
                throw;
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), shouldNotify), nameof(DisconnectAsync));
                throw;
            }
        }

        public override async Task LoginAsync(string username, string password, bool checkCompatibility = true)
        {
            try
            {
                await DeviceContext.Device.LoginAsync(username, password);

                // Create product and setup support files
                var model = await DeviceContext.Device.Controllers.Get<IIdentifyProductController>().GetModelNumber();

                // Runs before the product service is set up for this model. If the user keeps the
                // current configuration, this throws OperationCanceledException, which the first
                // catch below treats as a user action.
                await CheckConfigurationCompatibilityWithAsync(model);

                Mvx.Resolve<IProductService>().SetupFor(model);

                // Passing false skips only the device compatibility check. The other setup steps
                // still run.
                if (checkCompatibility)
                    await DeviceContext.Device.CheckCompatibilityAsync();

                await DeviceContext.Device.SetupForProduct();

                // Pulls with false. LoadConfigurationAsync pulls with true.
                await DeviceContext.Device.PullConfigurationSettingsAsync(false);


                Mvx.Resolve<IProductService>().Product.Connected();

                // Reached only when every step above has succeeded. Any failure instead leads to
                // one of the disconnected states below.
                await DeviceContext.ChangeStateAsync(new DeviceLoggedInState(this), nameof(LoginAsync));
            }
            catch (OperationCanceledException)
            {
                // Every login failure path passes false for notification, unlike the background
                // and configuration-loading paths.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new UserActionReason(), false), nameof(LoginAsync));
                throw;
            }
            catch (Devices.Controllers.InvalidUsernameOrPasswordException invalidUsernameOrPasswordException)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new InvalidUsernameOrPasswordReason(invalidUsernameOrPasswordException), false), nameof(LoginAsync));
                throw;
            }
            catch (Devices.Controllers.TooManyUsersLoggedInException tooManyUsersException)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TooManyUsersLoggedInReason(tooManyUsersException), false), nameof(LoginAsync));
                throw;
            }
            catch (TimeoutException timeoutException)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), false), nameof(LoginAsync));
                throw;
            }
            catch (Exception exception)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), false), nameof(LoginAsync));
                throw;
            }
        }

        async Task CheckConfigurationCompatibilityWithAsync(string modelNumber)
        {
            // Shows the dialog only when the configuration is not blank and the device model does
            // not start with the configuration's model number. For example, a configuration for
            // "AB" and a device reporting "AB12" match, so no dialog appears.
            if (!modelNumber.StartsWith(DeviceContext.Device.Configuration.SystemSettings.Model_Number) && DeviceContext.Device.Configuration.IsBlank == false)
            {
                var result = await Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync(
                    "Configuration Compatibility",
                    "Your configuration is not compatible with the connected device.\n\nDo you want to discard the configuration and continue?",
                    MessageDialogOptions.AffirmativeAndNegative, new DialogSettings
                    {
                        AffirmativeButtonText = "Yes, discard and continue",
                        NegativeButtonText = "No, keep configuration"
                    });

                // Any answer other than Negative falls through and replaces the current
                // configuration with a blank one.
                if (result == MessageDialogButtons.Negative)
                    throw new OperationCanceledException();

                await Mvx.Resolve<IConfigurationService>().LoadBlankAsync();
            }
        }

        public override async Task LoadConfigurationAsync(CORIOmaster configuration)
        {
            // The base implementation runs first. The settings are then re-read from the device.
            await base.LoadConfigurationAsync(configuration);

            // The using block disposes the progress dialog whether the pull succeeds or throws.
            using (var dialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null))
            {
                dialog.Title = "Reading System Information...";
                dialog.Message = "Please wait while we read the\nSystem Information from your device.";
                dialog.Status = "Reading...";

                Mvx.Resolve<IInteractionService>().ShowProgressDialog(dialog);

                try
                {
                    // Read all settings from device
                    await DeviceContext.Device.PullConfigurationSettingsAsync(true);
                }
                catch (OperationCanceledException)
                {
                    // Unlike the login failures, these transitions pass true for notification.
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new UserActionReason(), true), nameof(LoadConfigurationAsync));
                    throw;
                }
                catch (TimeoutException timeoutException)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(timeoutException), true), nameof(LoadConfigurationAsync));
                    throw;
                }
                catch (Exception exception)
                {
                    await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exception), true), nameof(LoadConfigurationAsync));
                    throw;
                }
            }
        }
    }
}
