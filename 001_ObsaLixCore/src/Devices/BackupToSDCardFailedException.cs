/*
 * An internal exception type, visible only inside this assembly, with the three standard Exception
 * constructors.
 */
using System;

namespace ObsaLix.Core.Devices
{
    class BackupToSDCardFailedException : Exception
    {
        /// <summary>
        /// Chains to the message overload, so a bare throw still carries a fixed default text.
        /// </summary>
        public BackupToSDCardFailedException() : this("Backup To SD Card failed")
        {

        }

        public BackupToSDCardFailedException(string message) : base(message)
        {

        }

        public BackupToSDCardFailedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
