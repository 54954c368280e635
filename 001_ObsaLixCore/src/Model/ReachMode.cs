/*
 * Auto is 0 and the default, then LongReach and Standard.
 */
namespace ObsaLix.Core.Model
{
    public enum ReachMode
    {
        Auto, LongReach, Standard
    }
}
