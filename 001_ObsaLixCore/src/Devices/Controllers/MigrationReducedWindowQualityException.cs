/*
 * Defines an exception type with three constructors that each pass their arguments to the matching
 * System.Exception constructor, so it has no state or behaviour of its own beyond its type.
 */
using System;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class MigrationReducedWindowQualityException : Exception
    {
        public MigrationReducedWindowQualityException()
            : base()
        {
        }

        public MigrationReducedWindowQualityException(string message)
            : base(message)
        {
        }

        public MigrationReducedWindowQualityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
