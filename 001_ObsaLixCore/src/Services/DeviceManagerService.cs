/*
 * Forwards each device request to the single DeviceContext made in the constructor, covering
 * sessions, pulls and pushes, device operations, active queues, playlists, regions, certificates
 * and TFTP. Most methods are one-line pass-throughs that return the context's task as it is, so
 * whatever that task carries reaches the caller unchanged. Three add something of their own.
 * ConnectAsync chains connect and login, TakeStoryboardAsync wraps a storyboard in a PresetItem,
 * and PutStoryboardAsync writes only when the context says it can push.
 */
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
        #region Constructors

        public DeviceManagerService()
        {
            // The setter of DeviceContext is private and nothing in this class assigns it again,
            // so code holding DeviceContext keeps seeing the same object for the service's
            // lifetime.
            this.DeviceContext = new DeviceContext();
        }

        #endregion Constructors

        /// <summary>
        /// Exposed so other code can reach the device directly, as MWPRegionProvider and
        /// StoryboardPresetProvider do through DeviceContext.Device when they suspend immediate
        /// mode.
        /// </summary>
        public DeviceContext DeviceContext { get; private set; }

        #region Session, pull and push

        /// <summary>
        /// The model number goes through as given; what a mismatch does is decided by the context's
        /// current state.
        /// </summary>
        public Task CheckDeviceCompatibilityWithAsync(string modelNumber)
        {
            return this.DeviceContext.CheckDeviceCompatibilityWithAsync(modelNumber);
        }

        /// <summary>
        /// Connects, then logs in; a failed connect throws before any login is tried.
        /// </summary>
        public async Task ConnectAsync(string host, string username, string password, bool isSecureConnection, bool checkCompatibility = true)
        {
            // Only host and the security flag are used here; the credentials reach the context in
            // the second step.
            await this.DeviceContext.ConnectAsync(host, isSecureConnection);
            // A caller that omits checkCompatibility passes true to the login step.
            await this.DeviceContext.LoginAsync(username, password, checkCompatibility);
        }

        /// <summary>
        /// shouldNotify defaults to true, so a caller that wants a quiet disconnect must pass false
        /// explicitly.
        /// </summary>
        public Task DisconnectAsync(bool shouldNotify = true)
        {
            return this.DeviceContext.DisconnectAsync(shouldNotify);
        }

        /// <summary>
        /// ConfigurationService does not call this; loading a file there only replaces the model
        /// and publishes ConfigurationChangedMesssage.
        /// </summary>
        public Task LoadConfigurationAsync(CORIOmaster configuration)
        {
            return this.DeviceContext.LoadConfigurationAsync(configuration);
        }

        /// <summary>
        /// Pull and push each return the context's task; what they move depends on the context's
        /// state at the time of the call.
        /// </summary>
        public Task PullAsync()
        {
            return this.DeviceContext.PullAsync();
        }

        public Task PushAsync()
        {
            return this.DeviceContext.PushAsync();
        }

        /// <summary>
        /// Named without Async but still returns a task, which the caller must await to see the
        /// push finish or fail.
        /// </summary>
        public Task PushSettings()
        {
            return this.DeviceContext.PushSettingsAsync();
        }

        public Task PushCertificateSettingsAsync()
        {
            return this.DeviceContext.PushCertificateSettingsAsync();
        }

        /// <summary>
        /// Taking a storyboard takes the preset it stands for.
        /// </summary>
        public Task TakeStoryboardAsync(Storyboard storyboard)
        {
            // A new PresetItem is built on each call. StoryboardPresetProvider.TakeStoryboard
            // reaches the context through here, so a storyboard take and TakePreset end in the
            // same context call.
            return this.DeviceContext.TakePresetAsync(new PresetItem(storyboard));
        }

        /// <summary>
        /// Writes one storyboard, only while the configuration can be pushed.
        /// </summary>
        public Task PutStoryboardAsync(Storyboard storyboard)
        {
            // CanPushAsync is read as a property, not awaited. When it is false, a completed
            // Task<bool> holding true comes back, so the caller sees success while nothing is
            // written. The storyboard controller is looked up by interface on the device on each
            // call.
            return this.DeviceContext.CanPushAsync ? this.DeviceContext.Device.Controllers.Get<IStoryboardController>().PutAsync(storyboard) : Task.FromResult(true);
        }

        #endregion Session, pull and push

        #region Device operations

        public Task BackupToSDCardAsync()
        {
            return this.DeviceContext.BackupToSDCardAsync();
        }

        public Task RestoreFromSDCardAsync()
        {
            return this.DeviceContext.RestoreFromSDCardAsync();
        }

        /// <summary>
        /// The four flags are passed in parameter order, so swapping two arguments at a call site
        /// changes what gets cleared.
        /// </summary>
        public Task FactoryResetAsync(bool shouldClearSettings, bool shouldClearPresets, bool shouldClearPlaylists, bool shouldClearIPStreams)
        {
            return this.DeviceContext.FactoryResetAsync(shouldClearSettings, shouldClearPresets, shouldClearPlaylists, shouldClearIPStreams);
        }

        /// <summary>
        /// Returns the context's task despite having no Async in its name.
        /// </summary>
        public Task RestartUnit()
        {
            return this.DeviceContext.RestartUnitAsync();
        }

        /// <summary>
        /// Acts on the module of one card; the unit-wide restart is RestartUnit.
        /// </summary>
        public Task RebootModuleAsync(Card card)
        {
            return this.DeviceContext.RebootModuleAsync(card);
        }

        public Task ApplyNetworkSettingsAsync()
        {
            return this.DeviceContext.ApplyNetworkSettingsAsync();
        }

        public Task ApplyCertificateSettingsAsync()
        {
            return this.DeviceContext.ApplyCertificateSettingsAsync();
        }

        /// <summary>
        /// Same context call as TakeStoryboardAsync, but with a preset the caller has built.
        /// </summary>
        public Task TakePreset(PresetItem preset)
        {
            return this.DeviceContext.TakePresetAsync(preset);
        }

        public Task TakeConnector(Connector connector)
        {
            return this.DeviceContext.TakeConnector(connector);
        }

        /// <summary>
        /// Takes no token; which operation is cancelled is up to the context.
        /// </summary>
        public Task CancelAsync()
        {
            return this.DeviceContext.CancelAsync();
        }

        /// <summary>
        /// SaveAllSettings, SaveSystemSettings and SaveLiveConfig map one to one onto the context's
        /// Async methods of the same stem.
        /// </summary>
        public Task SaveAllSettings()
        {
            return this.DeviceContext.SaveAllSettingsAsync();
        }

        public Task SaveSystemSettings()
        {
            return this.DeviceContext.SaveSystemSettingsAsync();
        }

        public Task SaveLiveConfig()
        {
            return this.DeviceContext.SaveLiveConfigAsync();
        }

        /// <summary>
        /// The command text is passed to the context exactly as given.
        /// </summary>
        public Task SendConsoleCommand(string command)
        {
            return this.DeviceContext.SendConsoleCommandAsync(command);
        }

        /// <summary>
        /// Pairs with StopPollingSlotsAsync; what a second start or an unmatched stop does is left
        /// to the context.
        /// </summary>
        public Task StartPollingSlotsAsync()
        {
            return this.DeviceContext.StartPollingSlotsAsync();
        }

        public Task StopPollingSlotsAsync()
        {
            return this.DeviceContext.StopPollingSlotsAsync();
        }

        #endregion Device operations

        #region Active queue

        /// <summary>
        /// Each active-queue call names the channel by its Media4KInputConnector, and items travel
        /// as IActiveQueueItem values.
        /// </summary>
        public Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueueGetItemsAsync(connector);
        }

        public Task ActiveQueuePlayAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueuePlayAsync(connector);
        }

        public Task ActiveQueueStopAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueueStopAsync(connector);
        }

        public Task ActiveQueuePauseAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueuePauseAsync(connector);
        }

        public Task ActiveQueueNextAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueueNextAsync(connector);
        }

        public Task ActiveQueuePreviousAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueuePreviousAsync(connector);
        }

        /// <summary>
        /// insertIndex, like fromIndex, toIndex and removeIndex below, is a queue position passed
        /// through unchanged; any range rule lies with the context.
        /// </summary>
        public Task ActiveQueueAddItemAsync(Media4KInputConnector connector, IActiveQueueItem item, int insertIndex)
        {
            return this.DeviceContext.ActiveQueueAddItemAsync(connector, item, insertIndex);
        }

        public Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex)
        {
            return this.DeviceContext.ActiveQueueMoveItemAsync(connector, fromIndex, toIndex);
        }

        public Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex)
        {
            return this.DeviceContext.ActiveQueueRemoveItemAtAsync(connector, removeIndex);
        }

        public Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item)
        {
            return this.DeviceContext.ActiveQueueEditItemAsync(connector, item);
        }

        public Task ActiveQueueClearAsync(Media4KInputConnector connector)
        {
            return this.DeviceContext.ActiveQueueClearAsync(connector);
        }

        /// <summary>
        /// The connector goes under the name channel, but it is the same kind of argument as in the
        /// other queue calls.
        /// </summary>
        public Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector channel)
        {
            return this.DeviceContext.ActiveQueueUpdatePropertiesAsync(channel);
        }

        /// <summary>
        /// Sits with the queue calls but acts on a whole Media4KInputCard rather than one
        /// connector.
        /// </summary>
        public Task PushAvipCardSettingsAsync(Media4KInputCard card)
        {
            return this.DeviceContext.PushAvipCardSettingsAsync(card);
        }

        #endregion Active queue

        #region Playlists and IP streams

        /// <summary>
        /// The playlist calls mirror the active-queue ones but address a Playlist instead of a
        /// connector.
        /// </summary>
        public Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist)
        {
            return this.DeviceContext.PlaylistGetItemsAsync(playlist);
        }

        public Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex)
        {
            return this.DeviceContext.PlaylistRemoveItemAtAsync(playlist, removeIndex);
        }

        public Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex)
        {
            return this.DeviceContext.PlaylistInsertItemAtAsync(playlist, item, insertIndex);
        }

        public Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex)
        {
            return this.DeviceContext.PlaylistMoveItemAsync(playlist, fromIndex, toIndex);
        }

        public Task PlaylistClearItemsAsync(Playlist playlist)
        {
            return this.DeviceContext.PlaylistClearItemsAsync(playlist);
        }

        public Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item)
        {
            return this.DeviceContext.PlaylistEditItemAsync(playlist, item);
        }

        /// <summary>
        /// Loads one playlist onto one channel; startPlayback is passed on to say whether playback
        /// should also begin.
        /// </summary>
        public Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback)
        {
            return this.DeviceContext.PlaylistLoadAsync(playlist, channel, startPlayback);
        }

        public Task PlaylistRemoveAsync(Playlist playlist)
        {
            return this.DeviceContext.PlaylistRemoveAsync(playlist);
        }

        /// <summary>
        /// Unlike the per-playlist calls, this and ClearSavedIPStreamsAsync take no argument.
        /// </summary>
        public Task ClearSavedPlaylistsAsync()
        {
            return this.DeviceContext.ClearSavedPlaylistsAsync();
        }

        public Task PlaylistSaveAsync(Playlist playlist)
        {
            return this.DeviceContext.PlaylistSaveAsync(playlist);
        }

        public Task ClearSavedIPStreamsAsync()
        {
            return this.DeviceContext.ClearSavedIPStreamsAsync();
        }

        #endregion Playlists and IP streams

        #region Regions, certificates and TFTP

        /// <summary>
        /// Both regions go to the context unchanged. The model-side swap of their sources happens
        /// in MWPRegionProvider on a RegionExchangedMessage, not here.
        /// </summary>
        public Task ExchangedRegions(Region currentRegion, Region newRegion)
        {
            return this.DeviceContext.ExchangedRegions(currentRegion, newRegion);
        }

        public Task UpdateUserCertificateAsync()
        {
            return this.DeviceContext.UpdateUserCertificateAsync();
        }

        public Task RemoveUserCertificateAsync()
        {
            return this.DeviceContext.RemoveUserCertificateAsync();
        }

        /// <summary>
        /// The spelling of the name is part of the IDeviceManagerService member it implements, so
        /// renaming it here alone would break that interface.
        /// </summary>
        public Task<string> GetEncrpytionKey()
        {
            return this.DeviceContext.GetEncrpytionKey();
        }

        /// <summary>
        /// Pairs with StopTftpServiceAsync.
        /// </summary>
        public Task StartTftpServiceAsync()
        {
            return this.DeviceContext.StartTftpServiceAsync();
        }

        public Task StopTftpServiceAsync()
        {
            return this.DeviceContext.StopTftpServiceAsync();
        }

        #endregion Regions, certificates and TFTP
    }
}
