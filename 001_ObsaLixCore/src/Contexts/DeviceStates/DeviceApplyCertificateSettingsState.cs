/*
 * Sends the certificate settings and then restarts the device with them. Either way the state ends
 * disconnected, with a reason that says whether the change went through or failed.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// Device state entered to send the certificate settings and restart the device with them, so
    /// success ends in a disconnected state.
    /// </summary>
    public class DeviceApplyCertificateSettingsState : DeviceStateBase
    {
        public override DeviceState DeviceState => DeviceState.ApplyCertificateSettings;

        public DeviceApplyCertificateSettingsState(DeviceStateBase state) : base(state.DeviceContext)
        {
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                await DeviceContext.Device.PushCertificateSettingsAsync();
                // The restart comes after the push so that the device starts with the new
                // settings; success passes false as the third argument, which the failure paths
                // omit.
                await DeviceContext.Device.Controllers.Get<ISystemController>().RestartUnit();

                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new ChangedCertificateSettingsReason(), false));
            }
            catch (TimeoutException e)
            {
                // TimeoutException is caught before the general catch so that it gets its own
                // reason. The disconnected state is started without waiting, and the rethrow lets
                // the exception reach whoever awaited this state's entry.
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
