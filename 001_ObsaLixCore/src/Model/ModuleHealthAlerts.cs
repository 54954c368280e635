/*
 * Alert flag bits; OK is 0, and RunningHot with OverCurrent gives 5.
 */
using System;

namespace ObsaLix.Core.Model
{
    [Flags]
    public enum ModuleHealthAlerts
    {
        OK = 0x00,
        RunningHot = 0x01,
        OverTemperature = 0x2,
        OverCurrent = 0x4
    }
}
