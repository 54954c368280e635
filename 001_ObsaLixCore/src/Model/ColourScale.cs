/*
 * Six colour scales from Auto at 0 to YUV_709 at 5.
 */
namespace ObsaLix.Core.Model
{
    public enum ColourScale
    {
        Auto, Black, YUV, RGB, YUV_601, YUV_709
    }



}
