/*
 * Describes a reason through a read-only code, message and exception.
 */
using System;

namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public interface IReason
    {
        Int32 Code { get; }

        String Message { get; }

        Exception Exception { get; }
    }
}
