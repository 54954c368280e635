/*
 * Declares the operations the application runs against a connected device: connecting, checking
 * compatibility and disconnecting; pulling, pushing and saving configuration and settings; taking
 * storyboards, presets and connectors; backup, restore, restart and factory reset; editing a
 * connector's active media queue and saved playlists; and certificate and TFTP service control.
 * Every method returns a Task, and DeviceContext is the only property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using MvvmCross.Plugins.Messenger.Subscriptions;

namespace ObsaLix.Core.Services
{
    public interface IDeviceManagerService
    {
		DeviceContext DeviceContext { get; }

		Task CheckDeviceCompatibilityWithAsync(string modelNumber);

		/// <summary>
		/// checkCompatibility is optional and defaults to true, while isSecureConnection has no
		/// default and must always be given.
		/// </summary>
		Task ConnectAsync(
			string host,
			string username,
			string password,
			bool isSecureConnection,
			bool checkCompatibility = true);

		Task DisconnectAsync(bool shouldNotify = true);

		Task LoadConfigurationAsync(CORIOmaster configuration);

		Task PullAsync();

		Task PushAsync();

		Task PushSettings();

        Task PushCertificateSettingsAsync();

        Task TakeStoryboardAsync(Storyboard storyboard);

		Task PutStoryboardAsync(Storyboard storyboard);

		Task BackupToSDCardAsync();

		Task RestoreFromSDCardAsync();

		/// <summary>
		/// All four clear flags are required, so a caller states for each category of stored data
		/// whether it is cleared.
		/// </summary>
		Task FactoryResetAsync(
			bool shouldClearSettings,
			bool shouldClearPresets,
			bool shouldClearPlaylists,
			bool shouldClearIPStreams);

		Task RestartUnit();

		Task RebootModuleAsync(Card card);

		Task ApplyNetworkSettingsAsync();

        Task ApplyCertificateSettingsAsync();

        Task TakePreset(PresetItem preset);

		Task TakeConnector(Connector connector);

		Task CancelAsync();

		Task SaveAllSettings();

		Task SaveSystemSettings();

		Task SaveLiveConfig();

		Task SendConsoleCommand(string command);
		Task StartPollingSlotsAsync();
		Task StopPollingSlotsAsync();

		/// <summary>
		/// Each ActiveQueue method targets the queue of one Media4KInputConnector, and insert, move
		/// and remove positions are given as integer indexes.
		/// </summary>
		Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector);
		Task ActiveQueuePlayAsync(Media4KInputConnector connector);
		Task ActiveQueueStopAsync(Media4KInputConnector connector);
		Task ActiveQueuePauseAsync(Media4KInputConnector connector);
		Task ActiveQueueNextAsync(Media4KInputConnector connector);
		Task ActiveQueuePreviousAsync(Media4KInputConnector connector);
		Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex);
		Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex);
		Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex);
		Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item);
		Task ActiveQueueClearAsync(Media4KInputConnector connector);
		Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector channel);
		Task PushAvipCardSettingsAsync(Media4KInputCard card);

		/// <summary>
		/// Playlist methods mirror the queue ones but act on a Playlist; PlaylistLoadAsync pairs a
		/// playlist with a channel, and startPlayback decides whether it begins playing.
		/// </summary>
		Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist);
		Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex);
		Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex);
		Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex);
		Task PlaylistClearItemsAsync(Playlist playlist);
		Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item);
		Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback);
		Task PlaylistRemoveAsync(Playlist playlist);
		Task ClearSavedPlaylistsAsync();
		Task PlaylistSaveAsync(Playlist playlist);

		Task ClearSavedIPStreamsAsync();

		/// <summary>
		/// Both the region being replaced and its replacement are passed in one call.
		/// </summary>
		Task ExchangedRegions(Region currentRegion, Region newRegion);

		Task UpdateUserCertificateAsync();

		Task RemoveUserCertificateAsync();

		Task<string> GetEncrpytionKey();

		Task StartTftpServiceAsync();

		Task StopTftpServiceAsync();
    }
}
