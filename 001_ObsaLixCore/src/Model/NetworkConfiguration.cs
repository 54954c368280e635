/*
 * Static is explicitly 0 and the default; DHCP is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum NetworkConfiguration
    {
        Static = 0,
        DHCP
    }
}
