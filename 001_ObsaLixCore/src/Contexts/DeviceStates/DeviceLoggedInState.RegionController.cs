/*
 * Swaps two regions through the device's region controller while logged in, after a standby check.
 * Cancellation is ignored and the state stays the same. A timeout or any other exception moves the
 * device context into a disconnected state that carries the cause, and none of these errors reach
 * the caller.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState
    {
        /// <summary>
        /// Exchanges the regions
        /// </summary>
        /// <param name="currentRegion">Current region.</param>
        /// <param name="newRegion">New region.</param>
        public override async Task ExchangedRegions(Region currentRegion, Region newRegion) {
            // OperationCanceledException is listed before the general handler, so a cancellation,
            // including TaskCanceledException which derives from it, leaves the device logged in
            // instead of disconnecting it.
            try
            {
                // This runs before the controller call. Anything it throws skips the exchange and
                // lands in the catch clauses below.
                await NotSupportInStandbyCheckAsync("Exchanging window sources", "exchange the sources", "exchange");
                await DeviceContext.Device.Controllers.Get<IRegionController>().ExchangedRegions(currentRegion, newRegion);
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
            catch (TimeoutException e)
            {
                // Unlike cancellation, a timeout is treated as a lost connection. The operation
                // name comes from nameof, so it follows a rename of the method.
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    nameof(ExchangedRegions));
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    nameof(ExchangedRegions));
            }
        }
    }
}
