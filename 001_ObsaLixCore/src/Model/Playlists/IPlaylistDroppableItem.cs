namespace ObsaLix.Core.Model.Playlists
{
    /// <summary>
    /// Marks what can be dragged onto an active queue: a queue item or a media browser entry.
    /// </summary>
    public interface IPlaylistDroppableItem
    {
    }
}
