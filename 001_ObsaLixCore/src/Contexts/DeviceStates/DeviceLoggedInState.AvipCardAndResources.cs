/*
 * Wraps device calls for AVIP input cards, IP streams and playlists while a device is logged in,
 * so that an exception from the device or its controllers becomes a move to a
 * disconnected-with-reason state instead of reaching the caller. Each wrapper catches
 * TimeoutException first and wraps it in a TimeoutReason, and wraps any other exception in a
 * GeneralReason, passing its own method name to ChangeStateAsync. The polling helper is the only
 * method here that calls the device without this guard.
 */
using System;
using System.Collections.Generic;
using ObsaLix.Core.Model;
using System.Threading;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using System.Threading.Tasks;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        public async Task PollForInternalIPAddress(Media4KInputCard card, CancellationToken ct)
        {
            // The token is read only here, once per pass, so a cancellation during the pull or the
            // wait ends the loop on the next pass; an already cancelled token returns at once
            // without any pull.
            for (; !ct.IsCancellationRequested; )
            {
                await this.DeviceContext.Device.PullAvipCardSettingsAsync(card);
                
                // The check reads the address the pull just wrote into the card object, so the
                // card's ethernet and DHCP settings objects must be non-null.
                if (card.AvipEthernetSettings.AvipDhcpSettings.IP_Address != "0.0.0.0")
                {
                    break;
                }

                // The one-second wait takes no token, so cancellation waits for it to finish. With
                // no address yet, the device is asked about once per second plus the time each
                // pull takes.
                await Task.Delay(1000);
            }
        }

        public override async Task PullAvipCardInternalStorageSettingsAsync(Media4KInputCard card)
        {
            try
            {
                await this.DeviceContext.Device.PullAvipCardInternalStorageSettingsAsync(card);
            }
            catch (TimeoutException e)
            {
                // Any failure drops the logged-in state and the user is told of the disconnect.
                // The string names the failing operation for the state change.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "PullAvipCardInternalStorageSettingsAsync");
            }
            catch (Exception ex)
            {
                // Any other exception gets a GeneralReason. TimeoutException has to stay in the
                // catch above, because the more specific catch must come first.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "PullAvipCardInternalStorageSettingsAsync");
            }
        }

        public override async Task PullAvipCardSettingsAsync(Media4KInputCard card)
        {
            try
            {
                await this.DeviceContext.Device.PullAvipCardSettingsAsync(card);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "PullAvipCardSettingsAsync");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "PullAvipCardSettingsAsync");
            }
        }

        #region Resource updated

        public override async Task UpdateResourcesIPStreamsAsync()
        {
            try
            {
                // The controller is looked up by interface on each call. A failed PutAsync moves
                // the context to the disconnected state and the method still completes normally,
                // so callers cannot tell success from failure by the returned task.
                await this.DeviceContext.Device.Controllers.Get<IIPStreamsController>().PutAsync(true);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "UpdateResourcesIPStreamsAsync");
            }
            catch (Exception e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(e), shouldNotify: true), "UpdateResourcesIPStreamsAsync");
            }
        }

        public override async Task UpdateResourcesPlaylistsAsync()
        {
            try
            {
                await this.DeviceContext.Device.Controllers.Get<IPlaylistController>().PutAsync(true);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "UpdateResourcesPlaylistsAsync");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "UpdateResourcesPlaylistsAsync");
            }
        }

        #region Playlist items resource

        public override async Task<IList<IActiveQueueItem>> PlaylistGetItemsAsync(Playlist playlist)
        {
            try
            {
                // On success the controller's list is returned as is, with no copy or filtering
                // here.
                return await this.DeviceContext.Device.Controllers.Get<IPlaylistController>().GetItemsAsync(playlist);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "PlaylistGetItemsAsync");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "PlaylistGetItemsAsync");
            }
            // Reached only after a caught failure and the state change. The caller gets a new
            // empty list rather than an exception, so an empty result may mean either an empty
            // playlist or a lost connection.
            return new List<IActiveQueueItem>();
        }

        public async Task PlaylistInsertItemAtAsync(Playlist playlist, int insertIndex, IActiveQueueItem item)
        {
            try
            {
                // The controller takes the item before the index, the reverse of this method's
                // parameter order. Unlike its neighbours, this method is not an override.
                await this.DeviceContext.Device.Controllers.Get<IPlaylistController>().InsertItemAtAsync(playlist, item, insertIndex);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "PlaylistInsertItemAtAsync");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "PlaylistInsertItemAtAsync");
            }
        }

        public override async Task PlaylistRemoveItemAtAsync(Playlist playlist, int removeIndex)
        {
            try
            {
                // The index is passed through without a range check here. A failure disconnects
                // the same way as in the methods above.
                await this.DeviceContext.Device.Controllers.Get<IPlaylistController>().RemoveItemAtAsync(playlist, removeIndex);
            }
            catch (TimeoutException e)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new TimeoutReason(e), shouldNotify: true), "PlaylistRemoveItemAtAsync");
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, reason: new GeneralReason(ex), shouldNotify: true), "PlaylistRemoveItemAtAsync");
            }

        }

        #endregion Playlist items resource

        #endregion Resource updated
    }
}
