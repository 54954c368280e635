/*
 * Exposes the playlists in a device configuration's resource list as PlaylistItem objects for one
 * channel, and adds, updates and removes them through a DeviceContext. Create stores the context,
 * configuration and channel that later calls read, so it has to run first. Adding claims the first
 * blank entry in place rather than growing the list, and edits go through UpdateAndSave.
 */
using System;
using System.Collections.Async;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;
using Environment = System.Environment;

namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    public class PlaylistsContentProvider : ContentProviderBase
    {
        #region Private record

        /// <summary>
        /// Set only by Create; UpdateAndSave and RemoveStoredPlaylistAsync call through it, so it
        /// is null until Create runs.
        /// </summary>
        private DeviceContext _deviceContext;

        #endregion

        #region ctor

        public PlaylistsContentProvider() : base()
        {
            Name = "Playlists";
        }

        #endregion

        #region Methods

        public void Create(DeviceContext deviceContext, Media4KInputConnector channel, CORIOmaster configuration)
        {
            _deviceContext = deviceContext;
            Configuration = configuration;
            Channel = channel;
        }

        #endregion

        #region Public Members

        public IAsyncEnumerable<PlaylistItem> GetStoredPlaylists()
        {
            return new AsyncEnumerable<PlaylistItem>(async (yield) =>
            {
                foreach (var playlist in Configuration.Resources.Playlists)
                {
                    // Keeps only entries with a non-blank name whose Slot equals the full name of
                    // this channel's card, so playlists of other cards are skipped.
                    if (!string.IsNullOrWhiteSpace(playlist.Name) && playlist.Slot == Channel.Card.FullName)
                    {
                        await yield.ReturnAsync(FactoryCreate(playlist, Channel));
                    }
                }
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// A playlist counts as used unless both its name is empty and its slot is DaltalinBase.NULL;
        /// a whitespace name still counts here, though GetStoredPlaylists skips it.
        /// </summary>
        public int UsedPlaylistSlots => Configuration.Resources.Playlists.Count(p => p.Name != string.Empty || p.Slot != DaltalinBase.NULL);

        #endregion

        /// <summary>
        /// With entries one and two named and entry three blank with a NULL slot, entry three is
        /// overwritten, saved and returned; if the given slot differs from this channel's card
        /// name, GetStoredPlaylists will not list it.
        /// </summary>
        public async Task<PlaylistItem> AddNewStoredPlaylistAsync(string name, Resolution resolution, string slot)
        {
            var playlists = Configuration.Resources.Playlists;
            // A slot counts as free when both its name is empty and its slot is DaltalinBase.NULL,
            // the exact complement of the UsedPlaylistSlots test, so free plus used always equals
            // the total.
            var playlist = playlists.FirstOrDefault(p =>
                p.Name == string.Empty && p.Slot == DaltalinBase.NULL);

            if (playlist == null)
            {
                throw new InvalidOperationException("There is no more space to store new Playlists!");
            }

            playlist.Name = name;
            playlist.Resolution = resolution;
            playlist.Slot = slot;

            await this.UpdateAndSave(playlist);

            return FactoryCreate(playlist, Channel);
        }

        public async Task UpdateStoredPlaylistAsync(PlaylistItem itemToUpdate)
        {
            await this.UpdateAndSave(itemToUpdate.Item);
        }

        public async Task RemoveStoredPlaylistAsync(PlaylistItem itemToRemove)
        {
            // Unlike the update path, removal does not refresh the resource playlists before
            // saving.
            await this._deviceContext.PlaylistRemoveAsync(itemToRemove.Item);
            await this._deviceContext.PlaylistSaveAsync(itemToRemove.Item);
        }

        /// <summary>
        /// Used by add and update: the awaits run in sequence, so the save starts only after the
        /// refresh completes, and a failed refresh skips the save.
        /// </summary>
        private async Task UpdateAndSave(Model.Playlist playlistToUpdate)
        {
            await this._deviceContext.UpdateResourcesPlaylistsAsync();
            await this._deviceContext.PlaylistSaveAsync(playlistToUpdate);
        }

        /// <summary>
        /// Both listing and adding wrap an entry and the channel in a Pair this way, so
        /// ObjectCreator builds every PlaylistItem from the same input.
        /// </summary>
        private static PlaylistItem FactoryCreate(Model.Playlist ms, Media4KInputConnector channel)
        {
            return ObjectCreator.Create<PlaylistItem>(new Pair<Model.Playlist, Media4KInputConnector>(ms, channel));
        }
    }
}
