/*
 * Auto is 0 and the default, then TCP and UDP.
 */
namespace ObsaLix.Core.Model
{
    public enum StreamTransport
    {
        Auto,
        TCP,
        UDP,
    }
}
