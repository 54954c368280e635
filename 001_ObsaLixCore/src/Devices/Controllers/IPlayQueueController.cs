/*
 * Manages the play queue of a media 4K input connector: reading and editing its items, transport
 * control, and loading a whole playlist. Each call takes the connector, so the target queue is
 * chosen per call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IPlayQueueController : IController
    {
        Task UpdatePropertiesAsync(Media4KInputConnector connector);
        Task<List<IActiveQueueItem>> GetItemsAsync(Media4KInputConnector connector);
        /// <summary>
        /// Items are addressed by integer position: insert, move and remove take indexes, while
        /// edit passes the item itself.
        /// </summary>
        Task AddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex);
        Task MoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex);
        Task RemoveItemAtAsync(Media4KInputConnector connector, int removeIndex);
        Task EditItemAsync(Media4KInputConnector connector, IActiveQueueItem item);
        Task ClearAsync(Media4KInputConnector connector);
        Task PlayAsync(Media4KInputConnector connector);
        Task StopAsync(Media4KInputConnector connector);
        Task PauseAsync(Media4KInputConnector connector);
        Task NextAsync(Media4KInputConnector connector);
        Task PreviousAsync(Media4KInputConnector connector);
        /// <summary>
        /// Unlike the other methods, the connector comes second here and is named channel.
        /// </summary>
        Task LoadPlaylistAsync(Playlist playlist, Media4KInputConnector channel);
    }
}
