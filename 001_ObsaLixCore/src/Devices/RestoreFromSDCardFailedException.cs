/*
 * An internal exception type with the three standard Exception constructors, visible only inside
 * this assembly.
 */
using System;

namespace ObsaLix.Core.Devices
{
    class RestoreFromSDCardFailedException : Exception
    {
        /// <summary>
        /// Routes through the message overload with a fixed default text, so a bare throw is still
        /// descriptive.
        /// </summary>
        public RestoreFromSDCardFailedException() : this("Restore From SD Card failed")
        {

        }

        public RestoreFromSDCardFailedException(string message) : base(message)
        {

        }

        public RestoreFromSDCardFailedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
