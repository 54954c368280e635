/*
 * Two enums whose first member is 0: Single for PlayMode, Off for PlayOnStartup.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public enum PlayMode
    {
        Single = 0, Repeat
    }
    public enum PlayOnStartup
    {
        Off = 0, On
    }

}
