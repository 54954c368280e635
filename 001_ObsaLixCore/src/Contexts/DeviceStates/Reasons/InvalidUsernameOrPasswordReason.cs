/*
 * Reason for rejected credentials: sets the InvalidUserNameOrPassword code and a fixed message,
 * and keeps the caught exception for callers.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
   public class InvalidUsernameOrPasswordReason : ReasonBase
    {
       public InvalidUsernameOrPasswordReason(Exception e)
       {
           Code = (int)ReasonCode.InvalidUserNameOrPassword;
           Message = "Invalid Username or Password";
           Exception = e;
       }
    }
}
