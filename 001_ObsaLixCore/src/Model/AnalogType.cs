/*
 * Five analog signal types, CVYC first at 0 and YUV last at 4.
 */
namespace ObsaLix.Core.Model
{
    public enum AnalogType
    {
        CVYC, RGBHV, RGBs, RGsB, YUV
    }
}
