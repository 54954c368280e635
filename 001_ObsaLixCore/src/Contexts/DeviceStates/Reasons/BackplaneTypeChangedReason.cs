/*
 * Device-state reason with code 4 whose message, also returned by ToString, reports a window
 * configuration change.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class BackplaneTypeChangedReason : ReasonBase
    {
        public BackplaneTypeChangedReason()
        {
            Code = 4;
            Message = "Window Configuration Changed";
        }

        public override String ToString()
        {
            return Message;
        }
    }
}
