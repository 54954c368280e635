/*
 * Catch-all reason whose message includes the exception's own message. With a null exception the
 * message reads "General problem ()".
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class GeneralReason : ReasonBase
    {
        public GeneralReason(Exception e)
        {
            Code = (int)ReasonCode.General;
            // Exception is assigned before Message because the message is built from it.
            Exception = e;
            Message = "General problem (" + Exception?.Message + ")";
        }
    }
}
