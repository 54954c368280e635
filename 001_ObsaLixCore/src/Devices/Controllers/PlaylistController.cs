/*
 * Keeps the device configuration's playlists in step with the unit by sending text commands
 * through MessageProcessor. A pull clears the local list, reads the playlist names, then for each
 * numbered playlist reads its properties, builds a Playlist from an XML element and reads its
 * items. A push writes every local playlist through Device.PutObject, with hooks that convert the
 * Name attribute. The item and playlist manipulation methods each send a single command and leave
 * the local Items list as it is, except RemoveAsync, which clears the local playlist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Errors;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;


namespace ObsaLix.Core.Devices.Controllers
{
	/// <summary>
	/// Responsible for managing Playlists
	/// </summary>
	public class PlaylistController : PushPullController, IPlaylistController
	{
        #region Constructors
        #endregion

        #region Properties
        public override int PullOrder { get { return 420; } }
        public override int PushOrder { get { return 420; } }
		#endregion

		#region Methods
        // ----------------------------------------------------------------------
		// Push and pull methods
		// ----------------------------------------------------------------------
        protected override Task OnPushAsync()
        {
            // Push passes no argument, so autoAccept is false and the pushed playlists keep their
            // pending changes.
            return PutAsync();
        }
        protected override Task OnPullAsync()
        {
            return GetAsync();
        }
		/// <summary>
		/// Get all playlists for daltalin
		/// </summary>
		/// <returns></returns>
		public async Task GetAsync()
		{
            // The list is cleared before reading so that repeating a pull does not add duplicates;
            // if a later await throws, the list holds only the playlists read up to that point.
            Device.Configuration.Resources.Playlists.Clear();
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "Playlists" }, true, true);
			foreach (var playlistProperty in response.Response)
			{
				int number;
				// Response lines that do not yield a playlist number are skipped rather than
				// treated as errors.
				if (!Device.TryGetItemNumber(playlistProperty, "Playlist", out number))
					continue;
                // Playlists are read one after another, each costing one property read and, when
                // named, one items read.
                var playlist = await GetAsync(number);
                Device.Configuration.Resources.Playlists.Add(playlist);
			}
		}

        public async Task<Playlist> GetAsync(int number)
        {
            var playlist = string.Format(Playlist.NameFormat, number);
            var messageRead = new ReadMessage { CommandText = playlist };
            var response = await MessageProcessor.SendWaitResponseAsync(messageRead);
            var playlistContainer = ModelBuilder.Create<Playlist>(new TypedArgument<CORIOmaster>(Device.Configuration));
            var xItem = Device.MakeXElement("Playlist", response);
            // Number is added to the element so that Deserialise receives it together with the
            // properties from the response.
            xItem.Add(new System.Xml.Linq.XAttribute("Number", number));
            // The same Name conversion that PutAsync applies after writing is applied here, so a
            // pulled Name ends up in the same form as one just pushed.
            PostProcessPlaylistProperties(xItem);
            playlistContainer.Deserialise(xItem, Device, Device.Configuration);
            // A playlist with an empty name is returned without reading its items.
            if (!string.IsNullOrEmpty(playlistContainer.Name))
            {
                var items = await GetItemsAsync(playlistContainer);
                foreach (var item in items)
                    playlistContainer.Items.Insert(Math.Min(item.Index - 1, playlistContainer.Items.Count), item);
            }
            return playlistContainer;
        }

        public async Task<List<IActiveQueueItem>> GetItemsAsync(Playlist playlist)
        {
            // Get the Items from Daltalin
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = $"{playlist.FullName}.Items" });
            var settingsLines = new List<IActiveQueueItem>();
            foreach (var line in response.Response)
            {
                int itemNumber;
                if (!Device.TryGetItemNumber(line, "Item", out itemNumber))
                    continue;

                string itemType, value;
                // The extracted type part is not used; only the value is passed to the factory.
                if (!line.TryExtractPropertyValue(out itemType, out value))
                    continue;

                // Slots the device reports as DaltalinBase.NULL are skipped, so the returned list may
                // be shorter than the highest item number.
                if (value == DaltalinBase.NULL)
                    continue;

                // The item number from the line name is given to the factory with the value, so
                // the item can carry its device position.
                var thisItem = ActiveQueueItemFactory.Create(value, itemNumber);
                settingsLines.Add(thisItem);
            }
            return settingsLines;
        }
		/// <summary>
		/// Saves all playlists
		/// </summary>
		/// <returns></returns>
		public async Task PutAsync(bool autoAccept = false)
		{
            // Playlists are written in sequence, and each one's changes are accepted right after
            // its own put, so a failure partway leaves the earlier playlists accepted and the
            // later ones pending.
            foreach (var playlist in Device.Configuration.Resources.Playlists)
            {
                await PutAsync(playlist);
                if (autoAccept)
                    playlist.AcceptChanges();
            }
		}

		#region PutObject Object
        public Task PutAsync(Playlist item)
        {
            // PreProcess applies ConvertFrom to the Name attribute and PostProcess applies
            // ConvertTo; an element without a Name attribute is left unchanged by both.
            return Device.PutObject(item, prePut: PreProcessPlaylistProperties, postPut: PostProcessPlaylistProperties);
        }

        private static void PreProcessPlaylistProperties(System.Xml.Linq.XElement xIPStream)
        {
            var name = xIPStream.Attribute("Name");
            if (name != null)
            {
                var converter = new QuoteStringTypeConverter();
                name.Value = converter.ConvertFrom(name.Value);
            }
        }
        private static void PostProcessPlaylistProperties(System.Xml.Linq.XElement xIPStream)
        {
            var name = xIPStream.Attribute("Name");
            if (name != null)
            {
                var converter = new QuoteStringTypeConverter();
                name.Value = (string)converter.ConvertTo(name.Value);
            }
        }
		#endregion
		#region Playlist Manipulation

        /// <summary>
        /// Removes the item from the incoming playlist
        /// </summary>
        /// <param name="playlist"></param>
        /// <param name="removeIndex"></param>
        /// <returns></returns>
        public async Task RemoveItemAtAsync(Playlist playlist, int removeIndex)
        {
            // The index is sent exactly as given, and the local Items list is not changed, so the
            // caller must update it or pull again.
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = string.Format("{0}.RemoveItem({1})", playlist.FullName, removeIndex) });
        }
        /// <summary>
        /// Inserts an IActiveQueueItem into the playlist
        /// </summary>
        /// <param name="playlist"></param>
        /// <param name="item"></param>
        /// <param name="insertIndex"></param>
        /// <returns></returns>
        public async Task InsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex)
        {
            // The arguments go in this order: index, numeric item type, quoted name, quoted
            // escaped path, duration, protocol, retries, and low latency as 1 or 0. For example,
            // insertIndex 2 with low latency on gives
            // "...InsertItem(2,type,\"name\",\"path\",duration,protocol,retries,1)".
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = string.Format("{0}.InsertItem({1},{2},\"{3}\",\"{4}\",{5},{6},{7},{8})", playlist.FullName, insertIndex, (int)item.ActiveItemType, item.NameForAPI, item.FullPathEscaped, item.Duration, item.Protocol, item.Retries, item.LowLatencyEnabled ? "1" : "0") });
        }

        /// <summary>
        /// Moves the item from one index to another
        /// </summary>
        /// <param name="playlist"></param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        public async Task MoveItemAsync(Playlist playlist, int fromIndex, int toIndex)
        {
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = string.Format("{0}.MoveItem({1},{2})", playlist.FullName, fromIndex, toIndex) });
        }

        /// <summary>
        /// Edits the item
        /// </summary>
        /// <param name="playlist"></param>
        /// <param name="item"></param>
        public async Task EditItemAsync(Playlist playlist, IActiveQueueItem item)
        {
            // The target slot comes from item.Index rather than from a parameter, so the item must
            // already hold its position on the device.
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage
                {
                    CommandText = string.Format("{0}.ReplaceItem({1},{2},\"{3}\",\"{4}\",{5},{6},{7},{8})",
                        playlist.FullName, item.Index, (int)item.ActiveItemType, item.NameForAPI, item.FullPathEscaped, item.Duration, item.Protocol, item.Retries, item.LowLatencyEnabled ? "1" : "0")
                });
        }

        /// <summary>
        /// Clears the playlist
        /// </summary>
        /// <param name="playlist"></param>
        public async Task ClearItemsAsync(Playlist playlist)
        {
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = playlist.FullName + ".ClearItems()" });
        }

		/// <summary>
		/// Removes the playlist completely from Daltalin
		/// </summary>
        public async Task RemoveAsync(Playlist playlist)
		{
			var response =
				await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = playlist.FullName + ".Remove()" });
            // Only the local playlist's contents are cleared after the device command; the object
            // stays in Resources.Playlists.
            playlist.Clear();
		}

        public async Task SaveAsync(Playlist playlist)
        {
            var response =
                await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = playlist.FullName + ".Save()" });
        }
		#endregion

		/// <summary>
		/// Removes all playlists on daltalin
		/// </summary>
		public async Task ClearSavedAsync()
		{
            // This is the only command in this controller whose response is checked for errors.
            var response = await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.ClearSavedPlaylists()" });
            
            // Only the first error's description is carried into the exception; any further errors
            // are dropped.
            if (response.HasErrors)
                throw new FactoryResetFailedException(response.Errors.First().Description);
		}
		#endregion
	}
}
