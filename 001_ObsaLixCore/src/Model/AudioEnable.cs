/*
 * On is 0 here, so the default is On, unlike AudioMute.
 */
namespace ObsaLix.Core.Model
{
    public enum AudioEnable
    {
        On, Off
    }
}
