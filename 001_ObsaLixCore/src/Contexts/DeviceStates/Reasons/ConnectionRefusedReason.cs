/*
 * Reason for a refused connection: sets the ConnectionRefused code and a fixed message, and keeps
 * the caught exception for callers.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class ConnectionRefusedReason : ReasonBase
    {
        public ConnectionRefusedReason(Exception e)
        {
            Code = (int)ReasonCode.ConnectionRefused;
            Message = "Connection refused by host";
            Exception = e;
        }
    }
}
