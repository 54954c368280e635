using System;

namespace ObsaLix.Security
{
    /// <summary>
    /// The user certificate's private key is missing or cannot be read.
    /// </summary>
    public class PrivateKeyException : Exception
    {
        public PrivateKeyException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
