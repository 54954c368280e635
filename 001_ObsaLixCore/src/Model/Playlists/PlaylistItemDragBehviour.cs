/*
 * Insert is 0 and the default; Move is 1.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public enum PlaylistItemDragBehviour
    {
        Insert = 0,
        Move
    }
}
