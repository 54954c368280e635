/*
 * Declares a plain Exception subclass whose three constructors pass an optional message and inner
 * exception straight to the base class.
 */
using System;

namespace ObsaLix.Core.Devices.Controllers
{
    public class StorageOperationFailedException : Exception
    {
        public StorageOperationFailedException()
        {
        }

        public StorageOperationFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its stack trace survives when this one
        /// wraps it.
        /// </summary>
        public StorageOperationFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
