/*
 * Starts and stops the device's TFTP service through its user certificate controller while logged
 * in. If either call fails, the context moves to a disconnected state with a reason, passing true
 * where the connecting state passes false. The exception is absorbed, not rethrown.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        public override async Task StartTftpServiceAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IUserCertificateController>().StartTftpServiceAsync();
            }
            catch (TimeoutException te)
            {
                // A timeout gets its own reason, and every other exception falls through to
                // GeneralReason below.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te), true));
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so this method completes normally even on failure, and the
                // failure shows only through the state change.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true));
            }
        }

        public override async Task StopTftpServiceAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IUserCertificateController>().StopTftpServiceAsync();
            }
            catch (TimeoutException te)
            {
                // Stopping handles failures the same way as starting: timeouts get their own
                // reason and all else becomes GeneralReason.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(te), true));
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true));
            }
        }
    }
}
