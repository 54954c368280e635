/*
 * Reason for an unresolvable host name: sets the UnKnownHostName code and a fixed message, and
 * keeps the caught exception.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class UnknownHostReason : ReasonBase
    {
        public UnknownHostReason(Exception e)
        {
            Code = (int)ReasonCode.UnKnownHostName;
            Message = "No such host is known (add host name)";
            Exception = e;
        }
    }
}
