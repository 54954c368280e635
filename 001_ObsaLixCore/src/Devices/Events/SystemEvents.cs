/*
 * Turns system power notifications into DevicePowerModeChangedMessage broadcasts; STANDBY and
 * RESUME ignore their data and route fixed modes through POWERMODE_CHANGED.
 */
using System.Collections.Generic;

using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class SystemEvents : EventBase
    {
        public const string CategoryID = "SYSTEM";

        public SystemEvents()
            : base(CategoryID) { }

        public bool POWERMODE_CHANGED(IList<string> data)
        {
            // The parse ignores case, so "standby" and "Standby" both map; a name that is not a
            // DevicePowerModes member makes Enum.Parse throw.
            var mode = (DevicePowerModes)System.Enum.Parse(typeof(DevicePowerModes), data[0], true);
            Messenger.Publish(new DevicePowerModeChangedMessage(this, mode));
            return true;
        }

        public bool STANDBY(IList<string> data)
        {
            return POWERMODE_CHANGED(new string [] { DevicePowerModes.Standby.ToString() });
        }

        public bool RESUME(IList<string> data)
        {
            // Two messages are sent in order, Resuming then Resumed; the result is true only if
            // both calls return true.
            bool status = POWERMODE_CHANGED(new string[] { DevicePowerModes.Resuming.ToString() });
            status &= POWERMODE_CHANGED(new string[] { DevicePowerModes.Resumed.ToString() });
            return status;
        }
    }

    public class DevicePowerModeChangedMessage : MvxMessage
    {
        public DevicePowerModes DevicePowerModes { get; protected set; }

        public DevicePowerModeChangedMessage(object sender, DevicePowerModes devicePowerMode)
            : base(sender)
        {
            this.DevicePowerModes = devicePowerMode;
        }
    }
}
