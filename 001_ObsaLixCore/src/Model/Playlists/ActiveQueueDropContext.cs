/*
 * Bundles a dropped item with its insert position and drag behaviour for a drop onto the active
 * queue.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueDropContext
    {
        public IPlaylistDroppableItem ActiveQueueItem { get; set; }
        public int InsertIndex { get; set; }
        public PlaylistItemDragBehviour PlaylistItemDragBehviour { get; set; }
    }
}
