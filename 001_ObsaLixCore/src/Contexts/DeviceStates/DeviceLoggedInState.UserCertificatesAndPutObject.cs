/*
 * Reads the encryption key, updates and removes the user certificate, and sends objects to the
 * device while logged in. The key and certificate calls go through the user certificate
 * controller, while PutObject goes to the device directly. Every method turns a timeout or any
 * other exception into a move to a disconnected state with a matching reason. The key and
 * certificate methods swallow the failure after that move, and the key getter returns an empty
 * string. PutObject rethrows, so its caller sees the failure as well as the state change.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using ObsaLix.Core.Devices.Controllers;
using MvvmCross.Platform;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState 
    {
        /// ---------------------------
        /// Users
        /// ---------------------------
        /// <summary>
        /// Gets the encrpytion key.
        /// </summary>
        /// <returns>The encrpytion key.</returns>
        public override async Task<String> GetEncrpytionKey()
        {
            try
            {
                // On success the method returns here, so the fallback below is never reached.
                return await DeviceContext.Device.Controllers.Get<IUserCertificateController>().GetEncrpytionKey();
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    nameof(GetEncrpytionKey));
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    nameof(GetEncrpytionKey));
            }

            // Reached only after one of the catch clauses has disconnected the device. Callers get
            // an empty string instead of an exception, so they cannot tell a failure from an empty
            // key by the result alone.
            return "";
        }

        /// <summary>
        /// Updates the user certificate.
        /// </summary>
        /// <returns>The user certificate.</returns>
        public override async Task UpdateUserCertificateAsync()
        {
            // Failures are not rethrown, so the returned task completes normally even when the
            // device has been moved to the disconnected state.
            try
            {
                await DeviceContext.Device.Controllers.Get<IUserCertificateController>().UpdateUserCertificateAsync();
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    "UpdateUserCertificateAsync");
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    "UpdateUserCertificateAsync");
            }
        }

        /// <summary>
        /// Removes the user certificate.
        /// </summary>
        /// <returns>The user certificate.</returns>
        public override async Task RemoveUserCertificateAsync()
        {
            // Handled the same way as the update: errors are turned into a state change and not
            // passed on.
            try
            {
                await DeviceContext.Device.Controllers.Get<IUserCertificateController>().RemoveUserCertificateAsync();
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    "RemoveUserCertificateAsync");
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    "RemoveUserCertificateAsync");
            }
        }

        /// <summary>
        /// Puts the object.
        /// </summary>
        /// <returns>The object.</returns>
        /// <param name="item">Item.</param>
        /// <param name="source">Source.</param>
        /// <param name="destination">Destination.</param>
        /// <param name="autoAccept">If set to <c>true</c> auto accept.</param>
        public override async Task PutObject(DaltalinBase item, bool autoAccept)
        {
            try
            {
                // Passes null for the two middle arguments; only the item and autoAccept come from
                // the caller.
                await DeviceContext.Device.PutObject(item, null, null, autoAccept);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e), true),
                    nameof(PutObject));
                // A bare throw rethrows the original exception with its stack trace once the state
                // change has finished. The catch (Exception) clause below does not catch it again,
                // so the caller receives the TimeoutException itself.
                throw;
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync<DeviceDisconnectedWithReasonState>(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), true),
                    nameof(PutObject));
                // Rethrows the original exception after disconnecting, so the failure propagates
                // to the caller.
                throw;
            }
        }
    }
}
