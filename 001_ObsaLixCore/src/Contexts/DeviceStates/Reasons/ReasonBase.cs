/*
 * Shared base for the reason types. Subclasses set Code and Exception through protected setters,
 * Message stays publicly writable, and ToString gives the runtime type name, such as
 * "TimeoutReason".
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class ReasonBase : IReason
    {


        public int Code { get; protected set; }
        public string Message { get; set; }
        public Exception Exception { get; protected set; }


        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
