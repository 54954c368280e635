/*
 * Reason for a denied connection: holds the AccessDenied code, a fixed message and the exception
 * that was caught.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
   public class AccessDeninedReason : ReasonBase
    {
       public AccessDeninedReason(Exception e)
       {
           Code = (int)ReasonCode.AccessDenied;
           Message = "Connection to host as been denined";
           Exception = e;
       }
    }
}
