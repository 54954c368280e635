/*
 * Recalls one preset on the device when entered, then returns to a fresh logged-in state; a
 * timeout or any other failure ends disconnected with a reason.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// Device state entered to recall a preset on the device; success returns to logged in.
    /// </summary>
    public class DeviceTakingPresetState : DeviceStateBase
    {
        /// <summary>
        /// Fixed at construction; only its Number is sent to the device.
        /// </summary>
        private readonly PresetItem _preset;

        public override DeviceState DeviceState => DeviceState.TakingPreset;

        public DeviceTakingPresetState(DeviceStateBase state, PresetItem preset) : base(state.DeviceContext)
        {
            _preset = preset;
        }

        protected override async Task OnEnterAsync()
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IStoryboardController>().TakePreset(_preset.Number);

                // A new logged-in state is built, not the one left earlier.
                DeviceContext.ChangeState(new DeviceLoggedInState(this));
            }
            catch (TimeoutException e)
            {
                // The exception is still rethrown after the change, so whoever awaited this
                // state's entry sees it.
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
