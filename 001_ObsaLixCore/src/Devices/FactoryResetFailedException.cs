/*
 * A public exception type with the three standard Exception constructors, so code outside the
 * assembly can catch it.
 */
using System;

namespace ObsaLix.Core.Devices
{
    public class FactoryResetFailedException : Exception
    {
        /// <summary>
        /// It passes no text, so Message falls back to the runtime's generic default.
        /// </summary>
        public FactoryResetFailedException() : base()
        {

        }

        public FactoryResetFailedException(string message) : base(message)
        {

        }

        public FactoryResetFailedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
