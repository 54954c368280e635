/*
 * Part of the logged-in device state that passes saved-playlist and saved-IP-stream clearing,
 * playlist saving, event category subscriptions and front-panel saves on to the device's
 * controllers and event manager. Each of those calls catches TimeoutException and any other
 * exception and moves the device context to a disconnected-with-reason state. That state is given
 * this state, a TimeoutReason or GeneralReason wrapping the exception, true, and the method's
 * name. The 4K media methods differ: each sends a message through the device's message client. The
 * request methods first set the media controller's CurrentFileSystemOperation.
 */
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;

#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace ObsaLix.Core.Contexts.DeviceStates
{
	public partial class DeviceLoggedInState : DeviceConnectedState
    {

        /// <summary>
        /// Only awaits the base class handling, so entering this state adds no steps of its own.
        /// </summary>
        public override async Task StateChangedAsync ()
		{
			await base.StateChangedAsync ();
		}


		public override async Task ClearSavedPlaylistsAsync ()
		{
			try{
				await DeviceContext.Device.Controllers.Get<IPlaylistController> ().ClearSavedAsync ();
			}catch (TimeoutException ex) {
				// The TimeoutException catch has to come before the general Exception catch,
				// because C# rejects a general catch placed ahead of a more specific one. Timeouts
				// therefore get a TimeoutReason and every other failure gets a GeneralReason.
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(ClearSavedPlaylistsAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(ClearSavedPlaylistsAsync));
			}
		}

        

		public override async Task PlaylistSaveAsync(Playlist playlist)
		{
			try{
				// The playlist is handed to the playlist controller unchanged. A failure ends the
				// logged-in state in the same way as the clearing methods.
				await DeviceContext.Device.Controllers.Get<IPlaylistController> ().SaveAsync (playlist);
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(PlaylistSaveAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(PlaylistSaveAsync));
			}
		}

		public override async Task ClearSavedIPStreamsAsync ()
		{
			try{
				// Same flow as clearing saved playlists, but it goes through the IP streams
				// controller.
				await DeviceContext.Device.Controllers.Get<IIPStreamsController> ().ClearSavedAsync ();
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(ClearSavedIPStreamsAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(ClearSavedIPStreamsAsync));
			}
		}

		/// <summary>
		/// Sends the update message to the device saying that the given Card and the given Path
		/// have been selected for playback.
		/// </summary>
		/// <returns>The update message async.</returns>
		/// <param name="card">The given Card</param>
		/// <param name="providerPath">Path of the storage provider</param>
		/// <param name="itemPath">Path to the file to playback</param>
		public async Task PushFileSelectMessageAsync(Media4KInputCard card, string providerPath, string itemPath){
			try {
				// Unlike the methods above, a failed send here does not change the context's
				// state.
				await DeviceContext.Device.MessageClient.SendMessageAsync (new Update4KFilePlaybackMessage { Input = card.Id, ProviderPath = providerPath, ItemPath = itemPath }).ConfigureAwait(false); 
			} catch (Exception ex) 
			{
			} 
		}

		/// <summary>
		/// Sends the update message to the device to request a list of all the current 4k files 
		/// on connected storages for the given Card.
		/// </summary>
		/// <param name="card">Media 4K input card.</param>
		public async Task RequestMedia4KFileSystemListAsync(Model.Media4KInputCard card){
			var controller = this.DeviceContext.Device.Controllers.Get<IMedia4KController> ();

			// The operation is set before the describe message is sent, so it is already in place
			// when the request reaches the device.
			controller.CurrentFileSystemOperation = FileSystemOperation.StorageList;

			try {
				await DeviceContext.Device.MessageClient.SendMessageAsync (new Update4KFileDescribeMessage { Input = card.Id }).ConfigureAwait(false); 
			} catch (Exception ex) 
			{
			} 
		} 

		public async Task PushVirtualDestinationsMessageAsync(){
			var controller = this.DeviceContext.Device.Controllers.Get<IMedia4KController> ();

			// Marks the media controller as expecting virtual destinations. The message itself
			// carries no card id.
			controller.CurrentFileSystemOperation = FileSystemOperation.VirtualDestinations;

			try {
				await DeviceContext.Device.MessageClient.SendMessageAsync (new Update4KVirtualDestinationsMessage ()).ConfigureAwait(false); 
			} catch (Exception ex) 
			{
			} 
		}

		public async Task <Dictionary<string, ControllerState>> RequestFilePlaybackStateAsync (Media4KInputCard card){
			var controller = this.DeviceContext.Device.Controllers.Get<IMedia4KController> ();

			// Set before the request so the controller holds the file-playback operation while the
			// request is outstanding.
			controller.CurrentFileSystemOperation = FileSystemOperation.FilePlayback;

			try {
				await DeviceContext.Device.MessageClient.SendMessageAsync (new Update4KFileRequestMessage (){ Input = card.Id }).ConfigureAwait(false); 
			} catch (Exception ex) 
			{
			} 

			// The result is built from whatever states the controller holds once the send has
			// completed. A key is kept if it contains the card id anywhere, and every "id."
			// substring is removed to form the new key. For example, with card id "in1", the key
			// "in1.status" becomes "status". If two keys reduce to the same string, ToDictionary
			// throws ArgumentException.
			return controller.ControllerStates.Where (
				(arg) => {
					return arg.Key.Contains (card.Id);
				}).ToDictionary((arg) => arg.Key.Replace (card.Id + ".", ""), (arg) => arg.Value);
		}

		public override async Task SubscribeToEventCategoryAsync(string categoryID){
			try{
				// A failed subscription disconnects the device, just like a failed save.
				await this.DeviceContext.Device.EventManager.SubscribeAsync (categoryID);
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(SubscribeToEventCategoryAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(SubscribeToEventCategoryAsync));
			}
		}

		public override async Task UnsubscribeToEventCategoryAsync(string categoryID){
			try{
				// Mirrors the subscribe method, with UnsubscribeAsync in place of SubscribeAsync.
				await this.DeviceContext.Device.EventManager.UnsubscribeAsync (categoryID);
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(UnsubscribeToEventCategoryAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(UnsubscribeToEventCategoryAsync));
			}
		}

		public override async Task SaveFrontPanelButtonMappingAsync(){
			try{
				// The batch is disposed when the using block ends, so PutButtonsAsync runs inside
				// it and Save runs only after the batch scope has closed.
				using (var batch = new DeviceBatchChanges (this.DeviceContext.Device)) {
					await this.DeviceContext.Device.Controllers.Get<IFrontPanelController> ().PutButtonsAsync (true);
				}
				await this.DeviceContext.Device.Controllers.Get<IFrontPanelController> ().Save ();
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(SaveFrontPanelButtonMappingAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(SaveFrontPanelButtonMappingAsync));
			}
		}

		public override async Task SaveFrontPanelSettingsAsync(){
			try{
				// Settings are put with PutAsync and then saved in sequence, with no batch around
				// them. If PutAsync throws, Save is skipped and the state changes to disconnected.
				await this.DeviceContext.Device.Controllers.Get<IFrontPanelController> ().PutAsync (true, false);
				await this.DeviceContext.Device.Controllers.Get<IFrontPanelController> ().Save ();
			}catch (TimeoutException ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new TimeoutReason (ex), true), nameof(SaveFrontPanelSettingsAsync));
			} catch(Exception ex) {
				await DeviceContext.ChangeStateAsync (new DeviceDisconnectedWithReasonState (this, new GeneralReason (ex), true), nameof(SaveFrontPanelSettingsAsync));
			}
		}
    }
}
