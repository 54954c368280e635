/*
 * Eight modes numbered 0 to 7 in declaration order, from Off through SCurve.
 */
namespace ObsaLix.Core.Model
{
    public enum EdgeBlendingMode
    {
        Off,
        Normal,
        Grid,
        BlackBoost,
        GammaRed,
        GammaGreen,
        GammaBlue,
        SCurve
    }
}
