/*
 * Forwards an input card's module operation update to the device's Media4K input card controller
 * while logged in. Any failure moves the device context into a disconnected state that records the
 * cause, and the exception is not passed on to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState
    {
        /// <summary>
        /// Updates the input card operation from real media4k
        /// </summary>
        /// <returns>The input card operation updated.</returns>
        /// <param name="card">Card.</param>
        public override async Task UpdateModuleOperationAsync(Card card)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IMedia4KInputCardController>().UpdateModuleOperationAsync(card);
            }
            catch (TimeoutException e)
            {
                // Timeouts are caught first so they get their own reason type. After the state
                // change the method returns normally, so the awaiting caller sees no error.
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    "UpdateModuleOperationAsync");
            }
            catch (Exception e)
            {
                // Every other exception is wrapped in a general reason. The string names the
                // operation that triggered the state change.
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    "UpdateModuleOperationAsync");
            }
        }
    }
}
