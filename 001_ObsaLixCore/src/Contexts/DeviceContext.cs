/*
 * Runs the device connection as a state machine. The constructor creates the one
 * CORIOmasterController and hooks its restart and auto-logout events, plus three messenger
 * messages, to whichever state is current when they arrive. It then starts in the disconnected
 * state. Each operation and Can* flag hands off to State, and the rename splits its paths first.
 * So what a call does, or whether it does anything, changes with each state change made through
 * ContextBase. States reach the controller through Device, and callers get the current state's
 * task, including its result or exception.
 */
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

        /// <summary>
        /// Created once in the constructor and never replaced, so the event handlers hooked there
        /// stay attached for the context's life; every state reaches the device through this
        /// property.
        /// </summary>
        public CORIOmasterController Device { get; private set; }

        #region Constructors

        public DeviceContext()
        {
            // Appears in the trace line ContextBase writes on each change, e.g. "Device:
            // DeviceTakingPresetState -> DeviceLoggedInState (OnEnterAsync)", where the last part
            // is the method that called ChangeState.
            this.Name = "Device";
            // ObjectCreator runs the controller's Create, which sets up its event handlers and
            // controllers.
            this.Device = ObjectCreator.Create<CORIOmasterController>();

            // Both handlers read State when the event fires, not when they are hooked, so the
            // notice goes to whichever state is current at that moment; the state's task is
            // started and the event does not wait for it.
            this.Device.RestartDetected += (s, e) => this.State.RestartDetectedAsync().Forget();
            this.Device.AutomaticLogoutDetected += (s, e) => this.State.AutoLogoutAsync().Forget();

            // The messenger comes from the MvvmCross container, so it must be registered before
            // any DeviceContext is built.
            var messenger = Mvx.Resolve<IMvxMessenger>();
            // As with the device events, each message goes to the state current on arrival; the
            // power mode message passes only its DevicePowerModes, the two property messages are
            // passed whole.
            _powerModeToken = messenger.Subscribe<DevicePowerModeChangedMessage>(m => this.State.DevicePowerModeChangedAsync(m.DevicePowerModes).Forget());
            _propertyChangedToken = messenger.Subscribe<PropertyChangedMessage>(m => this.State.PropertyChangedMessage(m).Forget());
            _propertyAcceptedToken = messenger.Subscribe<PropertyAcceptedChangeMessage>(m => this.State.PropertyAcceptedChangedMessage(m).Forget());

            // There is no previous state yet, so ChangeStateAsync has no exit to await: the new
            // state becomes current and PropertyChanged is raised before the constructor returns,
            // and only its entering may finish later. The flags below rely on State being set by
            // then.
            this.ChangeState(new DeviceDisconnectedState(this));
        }

        #endregion Constructors

        #region Flags

        /// <summary>
        /// Each flag reads the current state and has no field of its own; ContextBase raises
        /// PropertyChanged with an empty name on every state change, which tells bindings to reread
        /// all of these flags at once.
        /// </summary>
        public bool IsImmediateModeAvailable { get { return this.State.IsImmediateModeAvailable; } }
        public bool CanConnectAsync { get { return this.State.CanConnectAsync; } }
        public bool CanDisconnectAsync { get { return this.State.CanDisconnectAsync; } }
        public bool CanPullAsync { get { return this.State.CanPullAsync; } }
        public bool CanPushAsync { get { return this.State.CanPushAsync; } }
        public bool CanCancelAsync { get { return this.State.CanCancelAsync; } }
        public bool CanPushSettingsAsync { get { return this.State.CanPushSettingsAsync; } }
        public bool CanBackupToSDCardAsync { get { return this.State.CanBackupToSDCardAsync; } }
        public bool CanRestoreFromSDCardAsync { get { return this.State.CanRestoreFromSDCardAsync; } }
        public bool CanTakePresetAsync { get { return this.State.CanTakePresetAsync; } }
        public bool CanSaveLiveConfigAsync { get { return this.State.CanSaveLiveConfigAsync; } }
        public bool CanFactoryResetAsync { get { return this.State.CanFactoryResetAsync; } }
        public bool CanManagePlaylists { get { return this.State.CanManagePlaylists; } }
        public bool CanSaveFrontPanelButtonMappingAsync { get { return this.State.CanSaveFrontPanelButtonMappingAsync; } }
        public bool CanToggleStandbyAsync { get { return this.State.CanToggleStandbyAsync; } }

        #endregion Flags

        #region Session

        /// <summary>
        /// The host is passed on as text; isSecureConnection defaults to false, so a caller must
        /// pass true for a secure connection, the same flag DALTALINDeviceInfo carries for a
        /// discovered device.
        /// </summary>
        public Task ConnectAsync(string host, bool isSecureConnection = false)
        {
            return this.State.ConnectAsync(host, isSecureConnection);
        }

        public Task LoginAsync(string username, string password, bool checkCompatibility = true)
        {
            return this.State.LoginAsync(username, password, checkCompatibility);
        }

        public Task LogoutAsync()
        {
            return this.State.LogoutAsync();
        }

        /// <summary>
        /// shouldNotify defaults to true and is passed through unchanged; the state decides what it
        /// changes.
        /// </summary>
        public Task DisconnectAsync(bool shouldNotify = true)
        {
            return this.State.DisconnectAsync(shouldNotify);
        }

        /// <summary>
        /// Whether there is anything to cancel is up to the current state; CanCancelAsync is the
        /// matching flag.
        /// </summary>
        public Task CancelAsync()
        {
            return this.State.CancelAsync();
        }

        public Task CheckDeviceCompatibilityWithAsync(string modelNumber)
        {
            return this.State.CheckDeviceCompatibilityWithAsync(modelNumber);
        }

        public Task LoadConfigurationAsync(CORIOmaster configuration)
        {
            return this.State.LoadConfigurationAsync(configuration);
        }

        #endregion Session

        #region Pull and push

        /// <summary>
        /// Pull and push calls return no data; what is read or sent, and which state follows, are
        /// decided by the current state.
        /// </summary>
        public Task PullAsync()
        {
            return this.State.PullAsync();
        }

        public Task PushAsync()
        {
            return this.State.PushAsync();
        }

        public Task PushSettingsAsync()
        {
            return this.State.PushSettingsAsync();
        }

        public Task PushCertificateSettingsAsync()
        {
            return this.State.PushCertificateSettingsAsync();
        }

        public Task UpdateSlotAsync(Slot slot)
        {
            return this.State.UpdateSlotAsync(slot);
        }

        public Task UpdateTimeAsync()
        {
            return this.State.UpdateTimeAsync();
        }

        public Task PullUserCertificateAsync()
        {
            return this.State.PullUserCertificateAsync();
        }

        /// <summary>
        /// autoAccept is passed through unchanged; the context never looks at it.
        /// </summary>
        public Task PutObject(DaltalinBase item, bool autoAccept)
        {
            return this.State.PutObject(item, autoAccept);
        }

        public Task TakePresetAsync(PresetItem preset)
        {
            return this.State.TakePresetAsync(preset);
        }

        public Task TakeConnector(Connector connector)
        {
            return this.State.TakeConnector(connector);
        }

        /// <summary>
        /// The regions reach the state in the order given, current first and new second.
        /// </summary>
        public Task ExchangedRegions(Region currentRegion, Region newRegion)
        {
            return this.State.ExchangedRegions(currentRegion, newRegion);
        }

        #endregion Pull and push

        #region Device operations

        /// <summary>
        /// The save calls take no arguments, so what each one saves is fixed by the state method of
        /// the same name.
        /// </summary>
        public Task SaveAllSettingsAsync()
        {
            return this.State.SaveAllSettingsAsync();
        }

        public Task SaveSystemSettingsAsync()
        {
            return this.State.SaveSystemSettingsAsync();
        }

        public Task SaveLiveConfigAsync()
        {
            return this.State.SaveLiveConfigAsync();
        }

        public Task SaveResourcesAsync()
        {
            return this.State.SaveResourcesAsync();
        }

        public Task SaveFrontPanelAsync()
        {
            return this.State.SaveFrontPanelAsync();
        }

        public Task SaveFrontPanelButtonMappingAsync()
        {
            return this.State.SaveFrontPanelButtonMappingAsync();
        }

        public Task SaveFrontPanelSettingsAsync()
        {
            return this.State.SaveFrontPanelSettingsAsync();
        }

        public Task BackupToSDCardAsync()
        {
            return this.State.BackupToSDCardAsync();
        }

        public Task RestoreFromSDCardAsync()
        {
            return this.State.RestoreFromSDCardAsync();
        }

        /// <summary>
        /// The four bools reach the state in this order; swapping two at a call site still
        /// compiles, because all four have the same type.
        /// </summary>
        public Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams)
        {
            return this.State.FactoryResetAsync(shouldClearSettings, shouldClearPresets, shouldClearPlaylists, shouldClearIPStreams);
        }

        /// <summary>
        /// Entering and leaving standby are separate calls, while CanToggleStandbyAsync is the
        /// single flag for both.
        /// </summary>
        public Task EnterStandbyAsync()
        {
            return this.State.EnterStandbyAsync();
        }

        public Task ExitStandbyAsync()
        {
            return this.State.ExitStandbyAsync();
        }

        public Task RestartUnitAsync()
        {
            return this.State.RestartUnitAsync();
        }

        /// <summary>
        /// The card picks which module is rebooted or updated; the context does not check it.
        /// </summary>
        public Task RebootModuleAsync(Card card)
        {
            return this.State.RebootModuleAsync(card);
        }

        public Task UpdateModuleOperationAsync(Card card)
        {
            return this.State.UpdateModuleOperationAsync(card);
        }

        public Task ApplyNetworkSettingsAsync()
        {
            return this.State.ApplyNetworkSettingsAsync();
        }

        public Task ApplyCertificateSettingsAsync()
        {
            return this.State.ApplyCertificateSettingsAsync();
        }

        /// <summary>
        /// The command text is passed on as is, with no checks here.
        /// </summary>
        public Task SendConsoleCommandAsync(string command)
        {
            return this.State.SendConsoleCommandAsync(command);
        }

        /// <summary>
        /// Starting and stopping polling keep no state in the context; any pairing between them is
        /// kept by the state.
        /// </summary>
        public Task StartPollingSlotsAsync()
        {
            return this.State.StartPollingSlotsAsync();
        }

        public Task StopPollingSlotsAsync()
        {
            return this.State.StopPollingSlotsAsync();
        }

        public Task SubscribeToEventCategoryAsync(string categoryID)
        {
            return this.State.SubscribeToEventCategoryAsync(categoryID);
        }

        public Task UnsubscribeToEventCategoryAsync(string categoryID)
        {
            return this.State.UnsubscribeToEventCategoryAsync(categoryID);
        }

        #endregion Device operations

        #region Certificates and TFTP

        public Task UpdateUserCertificateAsync()
        {
            return this.State.UpdateUserCertificateAsync();
        }

        public Task RemoveUserCertificateAsync()
        {
            return this.State.RemoveUserCertificateAsync();
        }

        public Task<string> GetEncrpytionKey()
        {
            return this.State.GetEncrpytionKey();
        }

        public Task StartTftpServiceAsync()
        {
            return this.State.StartTftpServiceAsync();
        }

        public Task StopTftpServiceAsync()
        {
            return this.State.StopTftpServiceAsync();
        }

        #endregion Certificates and TFTP

        #region AVIP cards

        /// <summary>
        /// Card settings are pushed and pulled for the one card given, which is passed on
        /// unchanged.
        /// </summary>
        public Task PushAvipCardSettingsAsync(Media4KInputCard card)
        {
            return this.State.PushAvipCardSettingsAsync(card);
        }

        public Task PullAvipCardSettingsAsync(Media4KInputCard card)
        {
            return this.State.PullAvipCardSettingsAsync(card);
        }

        public Task PullAvipCardInternalStorageSettingsAsync(Media4KInputCard card)
        {
            return this.State.PullAvipCardInternalStorageSettingsAsync(card);
        }

        /// <summary>
        /// The paging values and the cancellation token go through unchanged; in
        /// DeviceLoggedInState this call and the item calls below go straight to the media storage
        /// controller.
        /// </summary>
        public Task<IList<string>> ListDirectoriesAsync(Media4KInputCard card, string providerPath, string path, int filter, int offset, int pageSize, CancellationToken ct)
        {
            return this.State.ListDirectoriesAsync(card, providerPath, path, filter, offset, pageSize, ct);
        }

        public Task AvipCopyItem(Media4KInputCard card, string providerPath, string source, string destination)
        {
            return this.State.AvipCopyItem(card, providerPath, source, destination);
        }

        public Task AvipMoveItem(Media4KInputCard card, string providerPath, string source, string destination)
        {
            return this.State.AvipMoveItem(card, providerPath, source, destination);
        }

        public Task AvipDeleteItem(Media4KInputCard card, string providerPath, string itemPath)
        {
            return this.State.AvipDeleteItem(card, providerPath, itemPath);
        }

        /// <summary>
        /// The public name says folder and the state method says directory; it is the same
        /// operation with the same arguments.
        /// </summary>
        public Task AvipCreateFolder(Media4KInputCard card, string providerPath, string folderPath)
        {
            return this.State.AvipCreateDirectory(card, providerPath, folderPath);
        }

        /// <summary>
        /// Renames the item at path to the name that newPath ends in; both are in the same folder.
        /// </summary>
        public Task AvipRenameItem(Media4KInputCard card, string providerPath, string path, string newPath)
        {
            // Splits path at its last '/': for path "clips/new/a.mp4" and newPath
            // "clips/new/b.mp4", the state gets folder "clips/new", source name "a.mp4" and
            // destination name "b.mp4". With no '/' in path, slash is -1, the folder is empty and
            // Substring(0) makes the whole path the name. A newPath with no '/' likewise gives all
            // of it, since -1 + 1 is 0. Only newPath's last segment is used, so its folder part is
            // ignored.
            var slash = path.LastIndexOf('/');
            return this.State.AvipRenameItem(card, providerPath, slash < 0 ? string.Empty : path.Substring(0, slash), path.Substring(slash + 1), newPath.Substring(newPath.LastIndexOf('/') + 1));
        }

        #endregion AVIP cards

        #region Active queue

        /// <summary>
        /// Each queue call names the connector whose queue it acts on; indexes are passed on as
        /// given and are not range-checked here.
        /// </summary>
        public Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueueGetItemsAsync(connector);
        }

        public Task ActiveQueuePlayAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueuePlayAsync(connector);
        }

        public Task ActiveQueueStopAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueueStopAsync(connector);
        }

        public Task ActiveQueuePauseAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueuePauseAsync(connector);
        }

        public Task ActiveQueueNextAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueueNextAsync(connector);
        }

        public Task ActiveQueuePreviousAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueuePreviousAsync(connector);
        }

        public Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex)
        {
            return this.State.ActiveQueueAddItemAsync(connector, item, insertIndex);
        }

        public Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex)
        {
            return this.State.ActiveQueueMoveItemAsync(connector, fromIndex, toIndex);
        }

        public Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex)
        {
            return this.State.ActiveQueueRemoveItemAtAsync(connector, removeIndex);
        }

        public Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item)
        {
            return this.State.ActiveQueueEditItemAsync(connector, item);
        }

        public Task ActiveQueueClearAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueueClearAsync(connector);
        }

        public Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector connector)
        {
            return this.State.ActiveQueueUpdatePropertiesAsync(connector);
        }

        #endregion Active queue

        #region Playlists and IP streams

        /// <summary>
        /// Updating the resource lists for IP streams and playlists takes no arguments.
        /// </summary>
        public Task UpdateResourcesIPStreamsAsync()
        {
            return this.State.UpdateResourcesIPStreamsAsync();
        }

        public Task UpdateResourcesPlaylistsAsync()
        {
            return this.State.UpdateResourcesPlaylistsAsync();
        }

        /// <summary>
        /// The playlist item calls mirror the active queue ones but name a Playlist instead of a
        /// connector; their indexes are not checked here either.
        /// </summary>
        public Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist)
        {
            return this.State.PlaylistGetItemsAsync(playlist);
        }

        public Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex)
        {
            return this.State.PlaylistRemoveItemAtAsync(playlist, removeIndex);
        }

        public Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex)
        {
            return this.State.PlaylistInsertItemAtAsync(playlist, item, insertIndex);
        }

        public Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex)
        {
            return this.State.PlaylistMoveItemAsync(playlist, fromIndex, toIndex);
        }

        public Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item)
        {
            return this.State.PlaylistEditItemAsync(playlist, item);
        }

        public Task PlaylistClearItemsAsync(Playlist playlist)
        {
            return this.State.PlaylistClearItemsAsync(playlist);
        }

        /// <summary>
        /// channel is the connector the playlist is loaded onto; startPlayback is passed through
        /// for the state to act on.
        /// </summary>
        public Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback)
        {
            return this.State.PlaylistLoadAsync(playlist, channel, startPlayback);
        }

        public Task PlaylistRemoveAsync(Playlist playlist)
        {
            return this.State.PlaylistRemoveAsync(playlist);
        }

        public Task PlaylistSaveAsync(Playlist playlist)
        {
            return this.State.PlaylistSaveAsync(playlist);
        }

        public Task ClearSavedPlaylistsAsync()
        {
            return this.State.ClearSavedPlaylistsAsync();
        }

        public Task ClearSavedIPStreamsAsync()
        {
            return this.State.ClearSavedIPStreamsAsync();
        }

        #endregion Playlists and IP streams
    }
}
