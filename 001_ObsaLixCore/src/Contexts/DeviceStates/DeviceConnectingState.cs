/*
 * Runs a device's connection attempt when this state is entered. A successful connect moves the
 * context to the connected state. Any failure moves it to a disconnected state that carries a
 * reason, and the exception is then rethrown.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Networking;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public class DeviceConnectingState : DeviceStateBase
    {
        public override DeviceState DeviceState { get; } = DeviceState.Connecting;

        public DeviceConnectingState(DeviceStateBase state) : base(state.DeviceContext)
        {

        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                // The state changes only after the awaited connect completes, so a throwing
                // connect never reaches the connected state.
                await DeviceContext.Device.ConnectAsync();
                DeviceContext.ChangeState(new DeviceConnectedState(this));
            }
            catch (ConnectionException ce)
            {
                // Connection failures carry an error code, so they get a specific reason. This
                // catch must come before the general one.
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, MapExceptionToReason(ce), false));
                // The rethrow comes after the state change, so the caller of entry sees the
                // failure while the context already reflects it.
                throw;
            }
            catch (Exception e)
            {
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e), false));
                throw;
            }
        }

        /// <summary>
        /// Turns a connection error code into a reason object. Any code not listed here falls back
        /// to GeneralReason.
        /// </summary>
        private static IReason MapExceptionToReason(ConnectionException ce)
        {
            switch (ce.ConnectionError)
            {
                case ConnectionError.HostNotFound:
                    return new UnknownHostReason(ce);
                case ConnectionError.AccessDenined:
                    return new AccessDeninedReason(ce);
                case ConnectionError.HostUnreachable:
                    return new HostUnreachableReason(ce);
                case ConnectionError.Timeout:
                    return new TimeoutReason(ce);
                case ConnectionError.ConnectionRefused:
                    return new ConnectionRefusedReason(ce);
                default:
                    return new GeneralReason(ce);
            }
        }
    }
}
