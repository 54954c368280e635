/*
 * A public exception type with the three standard Exception constructors and no added fields.
 */
using System;

namespace ObsaLix.Core.Devices
{
    public class TooManyUsersLoggedInException : Exception
    {
        public TooManyUsersLoggedInException() : base()
        {

        }

        public TooManyUsersLoggedInException(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the underlying failure available to callers through InnerException.
        /// </summary>
        public TooManyUsersLoggedInException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
