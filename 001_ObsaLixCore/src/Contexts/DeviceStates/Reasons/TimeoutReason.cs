/*
 * Reason for a timed-out operation: sets the Timeout code and a fixed message, and keeps the
 * caught exception.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
   public class TimeoutReason : ReasonBase
    {
        public TimeoutReason(Exception e)
        {
            Code = (int)ReasonCode.Timeout;
            Message = "Timeout";
            Exception = e;
        }
    }
}
