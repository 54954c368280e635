using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Owns the one DeviceContext and hands every request to it; the context's current state
    /// decides what a request does.
    /// </summary>
    public class DeviceManagerService : IDeviceManagerService
    {
        public DeviceManagerService()
        {
            DeviceContext = new DeviceContext();
        }

        public DeviceContext DeviceContext { get; private set; }

        public Task CheckDeviceCompatibilityWithAsync(string modelNumber) => DeviceContext.CheckDeviceCompatibilityWithAsync(modelNumber);

        /// <summary>
        /// Connects, then logs in; a failed connect throws before any login is tried.
        /// </summary>
        public async Task ConnectAsync(string host, string username, string password, bool isSecureConnection, bool checkCompatibility = true)
        {
            await DeviceContext.ConnectAsync(host, isSecureConnection);
            await DeviceContext.LoginAsync(username, password, checkCompatibility);
        }

        public Task DisconnectAsync(bool shouldNotify = true) => DeviceContext.DisconnectAsync(shouldNotify);
        public Task LoadConfigurationAsync(CORIOmaster configuration) => DeviceContext.LoadConfigurationAsync(configuration);
        public Task PullAsync() => DeviceContext.PullAsync();
        public Task PushAsync() => DeviceContext.PushAsync();
        public Task PushSettings() => DeviceContext.PushSettingsAsync();
        public Task PushCertificateSettingsAsync() => DeviceContext.PushCertificateSettingsAsync();

        /// <summary>
        /// Taking a storyboard takes the preset it stands for.
        /// </summary>
        public Task TakeStoryboardAsync(Storyboard storyboard) => DeviceContext.TakePresetAsync(new PresetItem(storyboard));

        /// <summary>
        /// Writes one storyboard, only while the configuration can be pushed.
        /// </summary>
        public Task PutStoryboardAsync(Storyboard storyboard) =>
            DeviceContext.CanPushAsync ? DeviceContext.Device.Controllers.Get<IStoryboardController>().PutAsync(storyboard) : Task.FromResult(true);

        public Task BackupToSDCardAsync() => DeviceContext.BackupToSDCardAsync();
        public Task RestoreFromSDCardAsync() => DeviceContext.RestoreFromSDCardAsync();
        public Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams) =>
            DeviceContext.FactoryResetAsync(shouldClearSettings, shouldClearPresets, shouldClearPlaylists, shouldClearIPStreams);
        public Task RestartUnit() => DeviceContext.RestartUnitAsync();
        public Task RebootModuleAsync(Card card) => DeviceContext.RebootModuleAsync(card);
        public Task ApplyNetworkSettingsAsync() => DeviceContext.ApplyNetworkSettingsAsync();
        public Task ApplyCertificateSettingsAsync() => DeviceContext.ApplyCertificateSettingsAsync();
        public Task TakePreset(PresetItem preset) => DeviceContext.TakePresetAsync(preset);
        public Task TakeConnector(Connector connector) => DeviceContext.TakeConnector(connector);
        public Task CancelAsync() => DeviceContext.CancelAsync();
        public Task SaveAllSettings() => DeviceContext.SaveAllSettingsAsync();
        public Task SaveSystemSettings() => DeviceContext.SaveSystemSettingsAsync();
        public Task SaveLiveConfig() => DeviceContext.SaveLiveConfigAsync();
        public Task SendConsoleCommand(string command) => DeviceContext.SendConsoleCommandAsync(command);
        public Task StartPollingSlotsAsync() => DeviceContext.StartPollingSlotsAsync();
        public Task StopPollingSlotsAsync() => DeviceContext.StopPollingSlotsAsync();

        public Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueueGetItemsAsync(connector);
        public Task ActiveQueuePlayAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueuePlayAsync(connector);
        public Task ActiveQueueStopAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueueStopAsync(connector);
        public Task ActiveQueuePauseAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueuePauseAsync(connector);
        public Task ActiveQueueNextAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueueNextAsync(connector);
        public Task ActiveQueuePreviousAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueuePreviousAsync(connector);
        public Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex) => DeviceContext.ActiveQueueAddItemAsync(connector, item, insertIndex);
        public Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex) => DeviceContext.ActiveQueueMoveItemAsync(connector, fromIndex, toIndex);
        public Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex) => DeviceContext.ActiveQueueRemoveItemAtAsync(connector, removeIndex);
        public Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item) => DeviceContext.ActiveQueueEditItemAsync(connector, item);
        public Task ActiveQueueClearAsync(Media4KInputConnector connector) => DeviceContext.ActiveQueueClearAsync(connector);
        public Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector channel) => DeviceContext.ActiveQueueUpdatePropertiesAsync(channel);
        public Task PushAvipCardSettingsAsync(Media4KInputCard card) => DeviceContext.PushAvipCardSettingsAsync(card);

        public Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist) => DeviceContext.PlaylistGetItemsAsync(playlist);
        public Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex) => DeviceContext.PlaylistRemoveItemAtAsync(playlist, removeIndex);
        public Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex) => DeviceContext.PlaylistInsertItemAtAsync(playlist, item, insertIndex);
        public Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex) => DeviceContext.PlaylistMoveItemAsync(playlist, fromIndex, toIndex);
        public Task PlaylistClearItemsAsync(Playlist playlist) => DeviceContext.PlaylistClearItemsAsync(playlist);
        public Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item) => DeviceContext.PlaylistEditItemAsync(playlist, item);
        public Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback) => DeviceContext.PlaylistLoadAsync(playlist, channel, startPlayback);
        public Task PlaylistRemoveAsync(Playlist playlist) => DeviceContext.PlaylistRemoveAsync(playlist);
        public Task ClearSavedPlaylistsAsync() => DeviceContext.ClearSavedPlaylistsAsync();
        public Task PlaylistSaveAsync(Playlist playlist) => DeviceContext.PlaylistSaveAsync(playlist);
        public Task ClearSavedIPStreamsAsync() => DeviceContext.ClearSavedIPStreamsAsync();

        public Task ExchangedRegions(Region currentRegion, Region newRegion) => DeviceContext.ExchangedRegions(currentRegion, newRegion);
        public Task UpdateUserCertificateAsync() => DeviceContext.UpdateUserCertificateAsync();
        public Task RemoveUserCertificateAsync() => DeviceContext.RemoveUserCertificateAsync();
        public Task<string> GetEncrpytionKey() => DeviceContext.GetEncrpytionKey();
        public Task StartTftpServiceAsync() => DeviceContext.StartTftpServiceAsync();
        public Task StopTftpServiceAsync() => DeviceContext.StopTftpServiceAsync();
    }
}
