/*
 * Explicit values 0 to 5, DVI as 0 and YC as 5.
 */
namespace ObsaLix.Core.Model
{
    public enum DVIUTypeChoice
    {
        DVI = 0,
        RGsB = 1,
        RGBHV = 2,
        YUV = 3,
        CV = 4,
        YC = 5
    }
}
