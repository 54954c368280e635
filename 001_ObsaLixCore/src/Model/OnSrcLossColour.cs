/*
 * Eight colours with explicit values 0 to 7, Black first.
 */
namespace ObsaLix.Core.Model
{
    public enum OnSrcLossColour
    {
        Black = 0,
        Red = 1,
        Green = 2,
        Yellow = 3,
        Blue = 4,
        Magenta = 5,
        Cyan = 6,
        White = 7,
    }
}
