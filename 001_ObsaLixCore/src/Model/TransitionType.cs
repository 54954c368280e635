/*
 * FADE is 0 and MOVE 1.
 */
namespace ObsaLix.Core.Model
{
    public enum TransitionType
    {
        FADE = 0,
        MOVE
    }
}
