/*
 * A public exception type with the three standard Exception constructors and no added fields.
 */
using System;

namespace ObsaLix.Core.Devices
{
    public class MigrationReducedWindowQualityException : Exception
    {
        /// <summary>
        /// It supplies no text of its own, so Message is the runtime's generic default.
        /// </summary>
        public MigrationReducedWindowQualityException() : base()
        {

        }

        public MigrationReducedWindowQualityException(string message) : base(message)
        {

        }

        public MigrationReducedWindowQualityException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
