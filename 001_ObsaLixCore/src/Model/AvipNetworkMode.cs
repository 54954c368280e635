/*
 * Off is explicitly 0, followed by Static at 1 and Dhcp at 2.
 */
namespace ObsaLix.Core.Model
{
    public enum AvipNetworkMode
    {
        Off = 0,
        Static,
        Dhcp
    }
}
