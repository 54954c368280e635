/*
 * Connection kinds TCPIP and RS232, with None as the zero default.
 */
namespace ObsaLix.Core.Model
{
    public enum ConnectionMethod
    {
        None,
        TCPIP,
        RS232
    }
}
