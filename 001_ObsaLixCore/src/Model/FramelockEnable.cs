/*
 * Off is 0, so the default is Off.
 */
namespace ObsaLix.Core.Model
{
    public enum FramelockEnable
    {
        Off = 0, On
    }
}
