/*
 * Exception carrying an integer ID. The ID constructor supplies a fixed restart-and-login message,
 * while the message-only constructors leave ID at its default of zero.
 */
using System;

namespace ObsaLix.Core.Devices
{
    class BackplaneTypeChangedException : Exception
    {
        public int ID
        {
            get;
            private set;
        }

        public BackplaneTypeChangedException(int id) : this("Window Configuration Changed on the device.\nPlease login when the restart has completed.")
        {
            ID = id;
        }

        public BackplaneTypeChangedException(string message) : base(message)
        {
        }

        public BackplaneTypeChangedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
