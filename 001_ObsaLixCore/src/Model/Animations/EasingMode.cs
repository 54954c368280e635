/*
 * EaseIn is 0, EaseOut 1, EaseInOut 2; the default is EaseIn.
 */
namespace ObsaLix.Core.Model.Animations
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut

    }
}
