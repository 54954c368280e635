/*
 * Controls a connector's active playback queue on the device by building text commands from the
 * connector's FullName and awaiting each reply through MessageProcessor. Reads use a ReadMessage
 * and parse its response lines into queue items, while edits and transport controls each send a
 * single CommandMessage. Property refresh goes through Device instead. The class keeps no state
 * between calls, so each method stands alone; the index arguments are device-side slot numbers,
 * the same ones GetItemsAsync puts into each item's Index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Devices.Controllers
{
    public class PlayQueueController : ControllerBase, IPlayQueueController
    {
        /// <summary>
        /// Refreshes three ActiveQueue properties in turn, awaiting each before starting the next,
        /// all under the path "&lt;FullName&gt;.ActiveQueue".
        /// </summary>
        public async Task UpdatePropertiesAsync(Media4KInputConnector connector)
        {
            await Device.UpdatePropertyAsync(connector.ActiveQueue, connector.FullName + ".ActiveQueue", "Status");
            await Device.UpdatePropertyAsync(connector.ActiveQueue, connector.FullName + ".ActiveQueue", "CurrentIndex");
            await Device.UpdatePropertyAsync(connector.ActiveQueue, connector.FullName + ".ActiveQueue", "Resolution");
        }

        /// <summary>
        /// Queries "&lt;FullName&gt;.QueueItems" and builds one item for each response line that
        /// carries an Item number and a usable value.
        /// </summary>
        public async Task<List<IActiveQueueItem>> GetItemsAsync(Media4KInputConnector connector)
        {
            var message = await MessageProcessor.SendWaitResponseAsync(new ReadMessage()
            {
                CommandText = connector.FullName + ".QueueItems"
            });

            var ret = new List<IActiveQueueItem>();
            foreach (var line in message.Response)
            {
                var index = 0;
                // Lines without an Item number are skipped entirely; for the rest, index receives
                // the slot number that later becomes the item's Index.
                if (Device.TryGetItemNumber(line, "Item", out index))
                {
                    string name;
                    string value;
                    // Slots reported as DaltalinBase.NULL are skipped, so the list can have gaps in
                    // Index. Callers should use item.Index rather than list position.
                    if (line.TryExtractPropertyValue(out name, out value) && value != DaltalinBase.NULL)
                    {
                        // The raw property text and the slot number go to the factory, which
                        // decides the concrete item type.
                        var item = ActiveQueueItemFactory.Create(value, index);
                        ret.Add(item);
                    }
                }
            }
            return ret;
        }

        public async Task AddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex)
        {
            // The arguments run in this order: insert position, item type cast to its numeric
            // value, quoted NameForAPI, quoted FullPathEscaped, duration, protocol, retries, and
            // low latency as 1 or 0. For example, insertIndex 2 with LowLatencyEnabled true gives
            // a command that starts "InsertItem(2," and ends ",1)".
            var message = $"{connector.FullName}.ActiveQueue.InsertItem({insertIndex},{(int)item.ActiveItemType},\"{item.NameForAPI}\",\"{item.FullPathEscaped}\",{item.Duration},{item.Protocol},{item.Retries},{(item.LowLatencyEnabled ? "1" : "0")})";

            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = message
            });
        }

        public async Task MoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex)
        {
            // Both indexes are passed to the device unchanged, so they follow the device's slot
            // numbering.
            var message = $"{connector.FullName}.ActiveQueue.MoveItem({fromIndex},{toIndex})";

            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = message
            });
        }

        public async Task RemoveItemAtAsync(Media4KInputConnector connector, int removeIndex)
        {
            var message = $"{connector.FullName}.ActiveQueue.RemoveItem({removeIndex})";

            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = message
            });
        }

        public async Task EditItemAsync(Media4KInputConnector connector, IActiveQueueItem item)
        {
            // The argument layout matches InsertItem, except that the first argument is
            // item.Index, so the slot that gets replaced is the one stored on the item and not its
            // position in a list.
            var message = $"{connector.FullName}.ActiveQueue.ReplaceItem({item.Index},{(int)item.ActiveItemType},\"{item.NameForAPI}\",\"{item.FullPathEscaped}\",{item.Duration},{item.Protocol},{item.Retries},{(item.LowLatencyEnabled ? "1" : "0")})";

            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = message
            });
        }

        public async Task ClearAsync(Media4KInputConnector connector)
        {
            // The queue is emptied with a single command, and nothing here clears any cached item
            // list.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.ClearAll()"
            });
        }

        /// <summary>
        /// Play, Stop, Pause, SkipForward and SkipBackward each send one call with no parameters
        /// and complete when the reply arrives.
        /// </summary>
        public async Task PlayAsync(Media4KInputConnector connector)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.Play()"
            });
        }

        public async Task StopAsync(Media4KInputConnector connector)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.Stop()"
            });
        }

        public async Task PauseAsync(Media4KInputConnector connector)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.Pause()"
            });
        }

        public async Task NextAsync(Media4KInputConnector connector)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.SkipForward()"
            });
        }

        public async Task PreviousAsync(Media4KInputConnector connector)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = connector.FullName + ".ActiveQueue.SkipBackward()"
            });
        }

        /// <summary>
        /// The playlist comes first in the parameter list, and its FullName goes into the command
        /// without quotes, unlike the item name and path in InsertItem.
        /// </summary>
        public async Task LoadPlaylistAsync(Playlist playlist, Media4KInputConnector channel)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = channel.FullName + ".ActiveQueue.LoadPlaylist(" + playlist.FullName + ")"
            });
        }
    }
}
