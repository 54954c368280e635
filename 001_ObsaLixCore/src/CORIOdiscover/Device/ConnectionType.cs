/*
 * Lists the two ways a device connects: TCP/IP or RS-232 serial.
 */
namespace ObsaLix.Core.CORIOdiscover.Device
{
    public enum ConnectionType
    {
        TCPIP = 0,

        RS232 = 1
    }
}
