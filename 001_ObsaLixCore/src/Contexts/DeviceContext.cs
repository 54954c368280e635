using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Contexts.DeviceStates;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Contexts
{
    /// <summary>
    /// The device connection's state machine. It owns the device controller, passes the device's
    /// notices and the model's property changes to the current state, and forwards every operation
    /// and Can* flag to that state, which decides what the operation does.
    /// </summary>
    public class DeviceContext : ContextBase<DeviceStateBase>
    {
        // The messenger keeps weak references, so the tokens must live as long as the context.
        private readonly MvxSubscriptionToken _powerModeToken;
        private readonly MvxSubscriptionToken _propertyChangedToken;
        private readonly MvxSubscriptionToken _propertyAcceptedToken;

        public CORIOmasterController Device { get; private set; }

        public DeviceContext()
        {
            Name = "Device";
            // ObjectCreator runs the controller's Create, which sets up its event handlers and
            // controllers.
            Device = ObjectCreator.Create<CORIOmasterController>();

            Device.RestartDetected += (s, e) => State.RestartDetectedAsync().Forget();
            Device.AutomaticLogoutDetected += (s, e) => State.AutoLogoutAsync().Forget();

            var messenger = Mvx.Resolve<IMvxMessenger>();
            _powerModeToken = messenger.Subscribe<DevicePowerModeChangedMessage>(m => State.DevicePowerModeChangedAsync(m.DevicePowerModes).Forget());
            _propertyChangedToken = messenger.Subscribe<PropertyChangedMessage>(m => State.PropertyChangedMessage(m).Forget());
            _propertyAcceptedToken = messenger.Subscribe<PropertyAcceptedChangeMessage>(m => State.PropertyAcceptedChangedMessage(m).Forget());

            ChangeState(new DeviceDisconnectedState(this));
        }

        #region Flags

        public bool IsImmediateModeAvailable => State.IsImmediateModeAvailable;
        public bool CanConnectAsync => State.CanConnectAsync;
        public bool CanDisconnectAsync => State.CanDisconnectAsync;
        public bool CanPullAsync => State.CanPullAsync;
        public bool CanPushAsync => State.CanPushAsync;
        public bool CanCancelAsync => State.CanCancelAsync;
        public bool CanPushSettingsAsync => State.CanPushSettingsAsync;
        public bool CanBackupToSDCardAsync => State.CanBackupToSDCardAsync;
        public bool CanRestoreFromSDCardAsync => State.CanRestoreFromSDCardAsync;
        public bool CanTakePresetAsync => State.CanTakePresetAsync;
        public bool CanSaveLiveConfigAsync => State.CanSaveLiveConfigAsync;
        public bool CanFactoryResetAsync => State.CanFactoryResetAsync;
        public bool CanManagePlaylists => State.CanManagePlaylists;
        public bool CanSaveFrontPanelButtonMappingAsync => State.CanSaveFrontPanelButtonMappingAsync;

        #endregion Flags

        #region Session

        public Task ConnectAsync(string host, bool isSecureConnection = false) => State.ConnectAsync(host, isSecureConnection);
        public Task LoginAsync(string username, string password, bool checkCompatibility = true) => State.LoginAsync(username, password, checkCompatibility);
        public Task LogoutAsync() => State.LogoutAsync();
        public Task DisconnectAsync(bool shouldNotify = true) => State.DisconnectAsync(shouldNotify);
        public Task CancelAsync() => State.CancelAsync();
        public Task CheckDeviceCompatibilityWithAsync(string modelNumber) => State.CheckDeviceCompatibilityWithAsync(modelNumber);
        public Task LoadConfigurationAsync(CORIOmaster configuration) => State.LoadConfigurationAsync(configuration);

        #endregion Session

        #region Pull and push

        public Task PullAsync() => State.PullAsync();
        public Task PushAsync() => State.PushAsync();
        public Task PushSettingsAsync() => State.PushSettingsAsync();
        public Task PushCertificateSettingsAsync() => State.PushCertificateSettingsAsync();
        public Task UpdateSlotAsync(Slot slot) => State.UpdateSlotAsync(slot);
        public Task UpdateTimeAsync() => State.UpdateTimeAsync();
        public Task PullUserCertificateAsync() => State.PullUserCertificateAsync();
        public Task PutObject(DaltalinBase item, bool autoAccept) => State.PutObject(item, autoAccept);
        public Task TakePresetAsync(PresetItem preset) => State.TakePresetAsync(preset);
        public Task TakeConnector(Connector connector) => State.TakeConnector(connector);
        public Task ExchangedRegions(Region currentRegion, Region newRegion) => State.ExchangedRegions(currentRegion, newRegion);

        #endregion Pull and push

        #region Device operations

        public Task SaveAllSettingsAsync() => State.SaveAllSettingsAsync();
        public Task SaveSystemSettingsAsync() => State.SaveSystemSettingsAsync();
        public Task SaveLiveConfigAsync() => State.SaveLiveConfigAsync();
        public Task SaveResourcesAsync() => State.SaveResourcesAsync();
        public Task SaveFrontPanelAsync() => State.SaveFrontPanelAsync();
        public Task SaveFrontPanelButtonMappingAsync() => State.SaveFrontPanelButtonMappingAsync();
        public Task SaveFrontPanelSettingsAsync() => State.SaveFrontPanelSettingsAsync();
        public Task BackupToSDCardAsync() => State.BackupToSDCardAsync();
        public Task RestoreFromSDCardAsync() => State.RestoreFromSDCardAsync();
        public Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams) =>
            State.FactoryResetAsync(shouldClearSettings, shouldClearPresets, shouldClearPlaylists, shouldClearIPStreams);
        public Task EnterStandbyAsync() => State.EnterStandbyAsync();
        public Task ExitStandbyAsync() => State.ExitStandbyAsync();
        public Task RestartUnitAsync() => State.RestartUnitAsync();
        public Task RebootModuleAsync(Card card) => State.RebootModuleAsync(card);
        public Task UpdateModuleOperationAsync(Card card) => State.UpdateModuleOperationAsync(card);
        public Task ApplyNetworkSettingsAsync() => State.ApplyNetworkSettingsAsync();
        public Task ApplyCertificateSettingsAsync() => State.ApplyCertificateSettingsAsync();
        public Task SendConsoleCommandAsync(string command) => State.SendConsoleCommandAsync(command);
        public Task StartPollingSlotsAsync() => State.StartPollingSlotsAsync();
        public Task StopPollingSlotsAsync() => State.StopPollingSlotsAsync();
        public Task SubscribeToEventCategoryAsync(string categoryID) => State.SubscribeToEventCategoryAsync(categoryID);
        public Task UnsubscribeToEventCategoryAsync(string categoryID) => State.UnsubscribeToEventCategoryAsync(categoryID);

        #endregion Device operations

        #region Certificates and TFTP

        public Task UpdateUserCertificateAsync() => State.UpdateUserCertificateAsync();
        public Task RemoveUserCertificateAsync() => State.RemoveUserCertificateAsync();
        public Task<string> GetEncrpytionKey() => State.GetEncrpytionKey();
        public Task StartTftpServiceAsync() => State.StartTftpServiceAsync();
        public Task StopTftpServiceAsync() => State.StopTftpServiceAsync();

        #endregion Certificates and TFTP

        #region AVIP cards

        public Task PushAvipCardSettingsAsync(Media4KInputCard card) => State.PushAvipCardSettingsAsync(card);
        public Task PullAvipCardSettingsAsync(Media4KInputCard card) => State.PullAvipCardSettingsAsync(card);
        public Task PullAvipCardInternalStorageSettingsAsync(Media4KInputCard card) => State.PullAvipCardInternalStorageSettingsAsync(card);
        public Task<IList<string>> ListDirectoriesAsync(Media4KInputCard card, string providerPath, string path, int filter, int offset, int pageSize, CancellationToken ct) =>
            State.ListDirectoriesAsync(card, providerPath, path, filter, offset, pageSize, ct);
        public Task AvipCopyItem(Media4KInputCard card, string providerPath, string source, string destination) => State.AvipCopyItem(card, providerPath, source, destination);
        public Task AvipMoveItem(Media4KInputCard card, string providerPath, string source, string destination) => State.AvipMoveItem(card, providerPath, source, destination);
        public Task AvipDeleteItem(Media4KInputCard card, string providerPath, string itemPath) => State.AvipDeleteItem(card, providerPath, itemPath);
        public Task AvipCreateFolder(Media4KInputCard card, string providerPath, string folderPath) => State.AvipCreateDirectory(card, providerPath, folderPath);

        /// <summary>
        /// Renames the item at path to the name that newPath ends in; both are in the same folder.
        /// </summary>
        public Task AvipRenameItem(Media4KInputCard card, string providerPath, string path, string newPath)
        {
            var slash = path.LastIndexOf('/');
            return State.AvipRenameItem(card, providerPath, slash < 0 ? string.Empty : path.Substring(0, slash), path.Substring(slash + 1), newPath.Substring(newPath.LastIndexOf('/') + 1));
        }

        #endregion AVIP cards

        #region Active queue

        public Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector) => State.ActiveQueueGetItemsAsync(connector);
        public Task ActiveQueuePlayAsync(Media4KInputConnector connector) => State.ActiveQueuePlayAsync(connector);
        public Task ActiveQueueStopAsync(Media4KInputConnector connector) => State.ActiveQueueStopAsync(connector);
        public Task ActiveQueuePauseAsync(Media4KInputConnector connector) => State.ActiveQueuePauseAsync(connector);
        public Task ActiveQueueNextAsync(Media4KInputConnector connector) => State.ActiveQueueNextAsync(connector);
        public Task ActiveQueuePreviousAsync(Media4KInputConnector connector) => State.ActiveQueuePreviousAsync(connector);
        public Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex) => State.ActiveQueueAddItemAsync(connector, item, insertIndex);
        public Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex) => State.ActiveQueueMoveItemAsync(connector, fromIndex, toIndex);
        public Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex) => State.ActiveQueueRemoveItemAtAsync(connector, removeIndex);
        public Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item) => State.ActiveQueueEditItemAsync(connector, item);
        public Task ActiveQueueClearAsync(Media4KInputConnector connector) => State.ActiveQueueClearAsync(connector);
        public Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector connector) => State.ActiveQueueUpdatePropertiesAsync(connector);

        #endregion Active queue

        #region Playlists and IP streams

        public Task UpdateResourcesIPStreamsAsync() => State.UpdateResourcesIPStreamsAsync();
        public Task UpdateResourcesPlaylistsAsync() => State.UpdateResourcesPlaylistsAsync();
        public Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist) => State.PlaylistGetItemsAsync(playlist);
        public Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex) => State.PlaylistRemoveItemAtAsync(playlist, removeIndex);
        public Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex) => State.PlaylistInsertItemAtAsync(playlist, item, insertIndex);
        public Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex) => State.PlaylistMoveItemAsync(playlist, fromIndex, toIndex);
        public Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item) => State.PlaylistEditItemAsync(playlist, item);
        public Task PlaylistClearItemsAsync(Playlist playlist) => State.PlaylistClearItemsAsync(playlist);
        public Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback) => State.PlaylistLoadAsync(playlist, channel, startPlayback);
        public Task PlaylistRemoveAsync(Playlist playlist) => State.PlaylistRemoveAsync(playlist);
        public Task PlaylistSaveAsync(Playlist playlist) => State.PlaylistSaveAsync(playlist);
        public Task ClearSavedPlaylistsAsync() => State.ClearSavedPlaylistsAsync();
        public Task ClearSavedIPStreamsAsync() => State.ClearSavedIPStreamsAsync();

        #endregion Playlists and IP streams
    }
}
