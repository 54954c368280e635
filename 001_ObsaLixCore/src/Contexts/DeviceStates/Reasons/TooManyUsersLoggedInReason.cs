/*
 * Reason for hitting the logged-in user limit: sets the TooManyUsers code and a fixed message
 * about it.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class TooManyUsersLoggedInReason : ReasonBase
    {
        public TooManyUsersLoggedInReason(Exception e)
        {
            Code = (int)ReasonCode.TooManyUsers;
            Message = "Too many users are currently logged in";
        }
    }
}
