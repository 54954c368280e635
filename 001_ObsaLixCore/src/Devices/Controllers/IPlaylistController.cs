/*
 * Edits playlists: reading, inserting, moving, editing and removing items by index, clearing
 * items, and removing, saving or clearing whole playlists; it also pushes and pulls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IPlaylistController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task PutAsync(bool autoAccept = false);
        Task<List<IActiveQueueItem>> GetItemsAsync(Playlist playlist);
        Task RemoveItemAtAsync(Playlist playlist, int removeIndex);
        Task InsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex);
        Task MoveItemAsync(Playlist playlist, int fromIndex, int toIndex);
        Task EditItemAsync(Playlist playlist, IActiveQueueItem item);
        /// <summary>
        /// ClearItemsAsync acts on one playlist's items, RemoveAsync on the playlist itself, and
        /// ClearSavedAsync takes no playlist at all.
        /// </summary>
        Task ClearItemsAsync(Playlist playlist);
        Task RemoveAsync(Playlist playlist);
        Task SaveAsync(Playlist playlist);
        Task ClearSavedAsync();
    }
}
