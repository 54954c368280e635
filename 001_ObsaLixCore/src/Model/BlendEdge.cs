/*
 * Edge values None, Top, Bottom, Left and Right; None is the zero default.
 */
namespace ObsaLix.Core.Model
{
    public enum BlendEdge
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }
}
