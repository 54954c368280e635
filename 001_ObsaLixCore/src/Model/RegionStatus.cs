/*
 * Off is 0 and On 1.
 */
namespace ObsaLix.Core.Model
{
    public enum RegionStatus
    {
        Off = 0, On
    }
}
