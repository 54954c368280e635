/*
 * Only SDI, at 0, which is also the default.
 */
namespace ObsaLix.Core.Model
{
    public enum SDITypeChoice
    {
        SDI = 0
    }
}
