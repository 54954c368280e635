/*
 * Forwards playlist edits and playlist loading from the logged-in device state to the device's
 * controllers, which are looked up from DeviceContext.Device.Controllers on every call. Each
 * method awaits one controller call inside a try block. A TimeoutException moves the context to a
 * DeviceDisconnectedWithReasonState carrying a TimeoutReason, and any other exception does the
 * same with a GeneralReason, passing the method name to ChangeStateAsync. PlaylistLoadAsync may
 * show up to two confirmation dialogs before loading, and it publishes a
 * PlaylistLoadStartedMessage once the load call returns.
 */
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// State indicating that the device connection is authenticated. Only authenticated
    /// connections are able to transmit data.
    /// </summary>
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        #region Playqueue Commands

        /// <summary>
        /// Asks the playlist controller to clear the playlist's items. A failure of the controller
        /// call is not rethrown to the caller; it becomes a state change instead.
        /// </summary>
        public async override Task PlaylistClearItemsAsync(Playlist playlist)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlaylistController>().ClearItemsAsync(playlist);
            }
            catch (TimeoutException ex)
            {
                // The TimeoutException handler has to stay ahead of the general Exception handler.
                // C# rejects a specific catch placed after a broader one, and this order is what
                // gives timeouts their own reason.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistClearItemsAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistClearItemsAsync));
            }
        }

        /// <summary>
        /// Sends the edited item for the given playlist to the playlist controller, with the same
        /// error handling as the other playlist commands.
        /// </summary>
        public async override Task PlaylistEditItemAsync(Playlist playlist, IActiveQueueItem item)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlaylistController>().EditItemAsync(playlist, item);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistEditItemAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistEditItemAsync));
            }
        }

        /// <summary>
        /// Loads a playlist onto an input channel after optional user confirmation. startPlayback
        /// only picks the dialog wording and is carried in the published message; this method makes
        /// no playback call itself.
        /// </summary>
        public async override Task PlaylistLoadAsync(Playlist playlist, Media4KInputConnector channel, bool startPlayback)
        {
            // Everything here runs inside the try block, including the dialogs, so an exception
            // from a dialog also ends in the disconnected state.
            try
            {
                // A Channel 2 input only accepts the resolutions it supports
                // Fail early with friendly warning
                if (channel.Number == 2)
                {
                    // Example: on channel 2, if the channel's Resolutions list lacks the
                    // playlist's Resolution, the warning is shown. If the resolution is in the
                    // list, no dialog appears.
                    if (!channel.Resolutions.Contains(playlist.Resolution))
                    {
                        DialogSettings warningSettings = new DialogSettings
                        {
                            AffirmativeButtonText = "Yes, load playlist",
                            NegativeButtonText = "No"
                        };

                        // Only an explicit Negative reply cancels the load. Any other reply from
                        // the dialog continues to the idle check below.
                        MessageDialogButtons warningReply = await Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync(
                            LocalStrings.Playlist_LoadPlaylistChannel2_Warning_Header,
                            string.Format(LocalStrings.Playlist_LoadPlaylistChannel2_Warning, playlist.Name, playlist.Resolution),
                            MessageDialogOptions.AffirmativeAndNegative, warningSettings);

                        // Cancel load operation
                        if (warningReply == MessageDialogButtons.Negative)
                            return;
                    }
                }

                // Stays true unless the busy-channel dialog is declined, so a load onto an idle
                // channel goes ahead without asking.
                bool loadPlaylist = true;
                if (channel.ActiveQueue.Status != PlayerStatus.Idle)
                {
                    DialogSettings dialogSettings = new DialogSettings
                    {
                        AffirmativeButtonText = "Yes, load playlist",
                        NegativeButtonText = "No",
                    };

                    // The header is later formatted with the channel's full name, while the body
                    // string is passed unformatted.
                    string messageHeader = startPlayback ? LocalStrings.Playlist_LoadAndPlayPlaylist_Warning_Header : LocalStrings.Playlist_LoadPlaylist_Warning_Header;
                    string message = startPlayback ? LocalStrings.Playlist_LoadAndPlayPlaylist_Warning : LocalStrings.Playlist_LoadPlaylist_Warning;

                    MessageDialogButtons dialogReply = await Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync(
                        string.Format(messageHeader, channel.FullName),
                        message,
                        MessageDialogOptions.AffirmativeAndNegative, dialogSettings);

                    if (dialogReply == MessageDialogButtons.Negative)
                        loadPlaylist = false;
                }

                if (loadPlaylist)
                {
                    // Uses the play-queue controller rather than the playlist controller that the
                    // other commands use.
                    await DeviceContext.Device.Controllers.Get<IPlayQueueController>().LoadPlaylistAsync(playlist, channel);

                    // Published only after LoadPlaylistAsync completes without throwing. A failed
                    // load skips the message and goes to the catch handlers.
                    Mvx.Resolve<IMvxMessenger>().Publish(new PlaylistLoadStartedMessage(this, startPlayback));
                }
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistLoadAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistLoadAsync));
            }
        }        

        /// <summary>
        /// Removes the playlist through the playlist controller.
        /// </summary>
        public async override Task PlaylistRemoveAsync(Playlist playlist)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlaylistController>().RemoveAsync(playlist);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistRemoveAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistRemoveAsync));
            }
        }

        /// <summary>
        /// Passes both indices to the controller unchanged. This method does no range checks, so
        /// how out-of-range values are handled is left to the controller.
        /// </summary>
        public async override Task PlaylistMoveItemAsync(Playlist playlist, int fromIndex, int toIndex)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlaylistController>().MoveItemAsync(playlist, fromIndex, toIndex);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistMoveItemAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistMoveItemAsync));
            }
        }

        /// <summary>
        /// Inserts the item at insertIndex through the playlist controller, with no local check on
        /// the index.
        /// </summary>
        public async override Task PlaylistInsertItemAtAsync(Playlist playlist, IActiveQueueItem item, int insertIndex)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlaylistController>().InsertItemAtAsync(playlist, item, insertIndex);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), nameof(PlaylistInsertItemAtAsync));
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), nameof(PlaylistInsertItemAtAsync));
            }
        }

        #endregion
    }
}
