/*
 * Off is 0, so an unset mute reads as Off.
 */
namespace ObsaLix.Core.Model
{
    public enum AudioMute
    {
        Off, On
    }
}
