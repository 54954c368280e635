/*
 * FollowWindow is 0 and the default; FromSource is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum OutputAudioMode
    {
        FollowWindow,
        FromSource
    }
}
