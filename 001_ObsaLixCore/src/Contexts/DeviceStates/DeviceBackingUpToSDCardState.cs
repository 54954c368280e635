/*
 * Backs up the connected device to its SD card when the state is entered, then returns to the
 * logged-in state. On a timeout or any other failure it moves to a disconnected state that carries
 * the matching reason, and rethrows the exception.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform.Core;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DeviceBackingUpToSDCardState : DeviceStateBase
    {
        public override DeviceState DeviceState => DeviceState.BackingUpToSDCard;

        public DeviceBackingUpToSDCardState(DeviceStateBase state) : base(state.DeviceContext)
        {
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<Devices.Controllers.ISystemController>()
                    .BackupToSDCardAsync();

                DeviceContext.ChangeState(new DeviceLoggedInState(this));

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
