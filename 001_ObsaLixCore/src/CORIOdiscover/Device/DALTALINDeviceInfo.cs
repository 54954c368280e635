using System.Net;

namespace ObsaLix.Core.CORIOdiscover.Device
{
    /// <summary>
    /// A device found by discovery: the address to log in to, and whether to use a secure
    /// connection.
    /// </summary>
    public class DALTALINDeviceInfo
    {
        public IPAddress IPAddress { get; set; }

        public bool IsSecureConnection { get; set; }
    }
}
