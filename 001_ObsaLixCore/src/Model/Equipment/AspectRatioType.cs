/*
 * Six aspect ratios numbered 0 to 5, Aspect_Other last.
 */
namespace ObsaLix.Core.Model.Equipment
{
    public enum AspectRatioType
    {
        Aspect_4_3 = 0,
        Aspect_16_9,
        Aspect_5_4,
        Aspect_16_10,
        Aspect_15_9,
        Aspect_Other
    }
}
