/*
 * An internal exception type, visible only inside this assembly, with the three standard Exception
 * constructors.
 */
using System;

namespace ObsaLix.Core.Devices
{
    class RemovePresetFilesFailedException : Exception
    {
        /// <summary>
        /// Unlike some of the other types here, it gives no default text, so Message is the
        /// runtime's generic one.
        /// </summary>
        public RemovePresetFilesFailedException() : base()
        {

        }

        public RemovePresetFilesFailedException(string message) : base(message)
        {

        }

        public RemovePresetFilesFailedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
