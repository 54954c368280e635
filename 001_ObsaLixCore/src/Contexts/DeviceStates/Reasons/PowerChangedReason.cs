/*
 * Reason for a power-mode change. The message is the name of the PowerModes member passed in, and
 * PowerMode keeps the value itself for callers.
 */
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class PowerChangedReason : ReasonBase
    {
        public PowerModes PowerMode { get; private set; }

        public PowerChangedReason(PowerModes powerMode)
        {
            Code = (int)ReasonCode.PowerChange;
            Message = powerMode.ToString();
            PowerMode = powerMode;
        }
    }
}
