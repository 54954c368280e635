/*
 * Restores the device's settings from its SD card and then restarts the unit. On success it moves
 * to a disconnected state that carries a restored-settings reason, then shows a message dialog. If
 * the restore or the restart fails, the device moves to a disconnected state with a timeout or
 * general reason, and the exception is rethrown.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform.Core;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DeviceRestoringFromSDCardState : DeviceStateBase
    {
        public override DeviceState DeviceState => DeviceState.RestoringFromSDCard;

        public DeviceRestoringFromSDCardState(DeviceStateBase state) : base(state.DeviceContext)
        {
        }

        protected override async Task OnEnterAsync()
        {
            // The restart is inside the same try block as the restore, so a timeout during the
            // restart is handled the same way as one during the restore.
            try
            {
                // Restore from SD Card
                await DeviceContext
                        .Device.Controllers.Get<Devices.Controllers.ISystemController>()
                            .RestoreFromSDCardAsync();

                // Restart Unit
                await DeviceContext
                            .Device.Controllers.Get<Devices.Controllers.ISystemController>()
                                .RestartUnit();

                // Show popup dialog
                var messageDialogSettings = new DialogSettings
                {
                    AffirmativeButtonText = "Dismiss"
                };

                // The state changes before the dialog appears, so the device is already
                // disconnected while the user reads the message.
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new RestoredSettingsReason(), false));
                
                // The dialog task is not awaited, so entering the state finishes without waiting
                // for the user to press Dismiss.
                Mvx.Resolve<IInteractionService>()
                    .ShowMessageDialogAsync("Restore From Internal Storage",
                        "Your device has been Restored and you will need to do one of following:" +
                        "\n\n    \u2022 Login and Read from your Device" +
                        "\n    \u2022 Load a Configuration from a file" +
                        "\n    \u2022 Create an Offline Configuration",
                        MessageDialogOptions.Affirmative,
                        messageDialogSettings)
                    .Forget();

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
        }
    }
}
