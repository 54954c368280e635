/*
 * Three power modes; Standby is explicitly 0 and so the default.
 */
namespace ObsaLix.Core.Devices.Events
{
    public enum DevicePowerModes
    {
        Standby = 0,
        Resuming,
        Resumed
    }
}
