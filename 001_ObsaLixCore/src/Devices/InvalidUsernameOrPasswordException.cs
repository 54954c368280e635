/*
 * A public exception type with the three standard Exception constructors and no extra state.
 */
using System;

namespace ObsaLix.Core.Devices
{
    public class InvalidUsernameOrPasswordException : Exception
    {
        /// <summary>
        /// Passes a fixed default text through the message overload, so a bare throw never has an
        /// empty Message.
        /// </summary>
        public InvalidUsernameOrPasswordException() : this("Invalid Username or Password")
        {

        }

        public InvalidUsernameOrPasswordException(string message) : base(message)
        {

        }

        public InvalidUsernameOrPasswordException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
