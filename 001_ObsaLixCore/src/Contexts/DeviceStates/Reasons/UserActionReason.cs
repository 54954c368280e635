/*
 * Reason for a user request. It uses the ChangeToLocalRequest code and explicitly sets Exception
 * to null.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class UserActionReason : ReasonBase
    {
        public UserActionReason()
        {
            Code = (int)ReasonCode.ChangeToLocalRequest;
            Message = "User request";
            Exception = null;
        }
    }
}
