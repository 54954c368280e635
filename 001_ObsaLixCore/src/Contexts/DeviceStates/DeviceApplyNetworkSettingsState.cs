using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// Device state entered to send the network settings and restart the device with them. The
    /// device may then have another address, so success ends in a disconnected state.
    /// </summary>
    public class DeviceApplyNetworkSettingsState : DeviceStateBase
    {
        public override DeviceState DeviceState => DeviceState.ApplyNetworkSettings;

        public DeviceApplyNetworkSettingsState(DeviceStateBase state) : base(state.DeviceContext)
        {
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                await DeviceContext.Device.PushEthernetSettingsAsync();
                await DeviceContext.Device.Controllers.Get<ISystemController>().RestartUnit();

                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new ChangedNetworkSettingsReason(), false));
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
