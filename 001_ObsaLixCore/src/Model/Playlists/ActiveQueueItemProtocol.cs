/*
 * Auto is 0 and the default; RTSPMulticast is 1.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public enum ActiveQueueItemProtocol
    {
        Auto = 0, RTSPMulticast
    }
}
