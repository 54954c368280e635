/*
 * Four bezel options with explicit values 0 to 3; Split is the default.
 */
namespace ObsaLix.Core.Model
{
    public enum BezelOption
    {
        Split = 0,
        Obscure = 1,
        Moveable = 2,
        Immoveable = 3
    }
}
