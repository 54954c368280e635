/*
 * Reason for an unreachable host: sets the HostUnreachable code and a fixed message, and keeps the
 * caught exception.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
   public class HostUnreachableReason : ReasonBase
    {
        public HostUnreachableReason(Exception e)
        {
            Code = (int)ReasonCode.HostUnreachable;
            Message = "Host Unreachable";
            Exception = e;
        }
    }
}
