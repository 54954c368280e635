/*
 * Declares three exception types that report a failed backup to the SD card, a failed factory
 * reset and a failed restore from the SD card; each has a parameterless constructor, a message
 * constructor and a message-plus-inner-exception constructor.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class BackupToSDCardFailedException : Exception
    {
        /// <summary>
        /// Chains to the message constructor, so this exception always carries a fixed default
        /// text.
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

    public class FactoryResetFailedException : Exception
    {
        /// <summary>
        /// Unlike the other two types, this constructor gives no text of its own and leaves the
        /// message to the base Exception default.
        /// </summary>
        public FactoryResetFailedException()
        {

        }
        public FactoryResetFailedException(string message) : base(message)
        {

        }
        public FactoryResetFailedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class RestoreFromSDCardFailedException : Exception
    {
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
