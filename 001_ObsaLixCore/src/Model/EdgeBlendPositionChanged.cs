/*
 * Three values, None, Top and Left, with None as the zero default.
 */
namespace ObsaLix.Core.Model
{
    public enum EdgeBlendPositionChanged
    {
        None,
        Top,
        Left
    }
}
