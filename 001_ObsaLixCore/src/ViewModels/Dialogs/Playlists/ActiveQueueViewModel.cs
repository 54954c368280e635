/*
 * Mirrors a channel's play queue from the device into an observable list, passes transport
 * commands to a player-state object, and turns drag-and-drop and messenger events into device
 * calls. Create must run before Start, because Start reads Channel and the PlayerContext that
 * Create builds. Start subscribes to messages, syncs the items and forces the player state from
 * the queue status. OnDisposeManaged undoes those subscriptions and clears both lists. Queue
 * positions on the device are one-based, while ActiveQueueCurrentIndex and insert indices here are
 * zero-based.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists
{
	public class ActiveQueueViewModel : PlaylistBaseViewModel
	{
		/// <summary>
		/// Subscription tokens are kept so OnDisposeManaged can unsubscribe each message type it
		/// subscribed to in Start.
		/// </summary>
		MvxSubscriptionToken _propertyChangedMessageToken;
		MvxSubscriptionToken _encoder100MulticastAddToQueueMessageToken;
		MvxSubscriptionToken _encoder100UnicastAddToQueueMessageToken;
		MvxSubscriptionToken _playlistPlayStartedMessageToken;

		ActiveQueue _activeQueue;

		public PlayerContext PlayerContext { get; set; }

		public ActiveQueueViewModel()
		{
			// Created here so bindings and the edit and remove commands never see a null selection
			// list.
			SelectedItems = new ObservableCollection<IActiveQueueItem>();

			// Registers file and IP-stream items with the base class as draggable item types.
			DragSupportedItemTypes.Add (typeof(ActiveQueueItemFile));
			DragSupportedItemTypes.Add (typeof(ActiveQueueItemIPStream));
		}

		public void Create (Media4KInputConnector channel)
		{
			this.Channel = channel;

			// The anonymous object supplies values named viewModel and channelName for building
			// the PlayerContext.
			PlayerContext = ObjectCreator.Create<PlayerContext> (new { viewModel = this, channelName = Channel.FullName });
			// Most Can… properties and PlayingText read PlayerContext, so any change there
			// re-raises every property of this view model.
			PlayerContext.PropertyChanged += PlayerContext_PropertyChanged;
		}

		void PlayerContext_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			RaiseAllPropertiesChanged ();
		}

		/// <summary>
		/// UpdateActiveQueueItems is started without waiting, so the item sync runs alongside the
		/// property update and state sync. IsLoading is cleared only after both awaited calls
		/// finish.
		/// </summary>
		public override async void Start ()
		{
			ActiveQueue = Channel.ActiveQueue;
			// Keeps the count and skip-button bindings current as items are added or removed.
			ActiveQueue.Items.CollectionChanged += Items_CollectionChanged;
			Resolutions = ConfigurationService.Configuration.Resources.Resolutions;

			_propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage> (DoPropertyChangedMessage);
			_encoder100MulticastAddToQueueMessageToken = Messenger.SubscribeOnMainThread<Encoder100MulticastAddToQueueMessage> (OnEncoder100MulticastAddToQueueMessage);
			_encoder100UnicastAddToQueueMessageToken = Messenger.SubscribeOnMainThread<Encoder100UnicastAddToQueueMessage> (OnEncoder100UnicastAddToQueueMessage);
			_playlistPlayStartedMessageToken = Messenger.Subscribe<PlaylistLoadStartedMessage> (OnPlaylistLoadStarted);

			UpdateActiveQueueItems().Forget();
			await DeviceManagerService.ActiveQueueUpdatePropertiesAsync (Channel);
			await SetPlayerContextState ();
			IsLoading = false;
		}

		/// <summary>
		/// These three properties depend on the item count, so they are refreshed on every
		/// collection change.
		/// </summary>
		void Items_CollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChanged ("ActiveQueueItemsCount");
			RaisePropertyChanged ("CanExecuteBackwards");
			RaisePropertyChanged ("CanExecuteForwards");
		}

		/// <summary>
		/// Assumes Create and Start have run, since ActiveQueue and PlayerContext are used without
		/// null checks. The handler is detached before Clear so clearing raises no property changes
		/// here.
		/// </summary>
		protected override void OnDisposeManaged()
		{
			ActiveQueue.Items.CollectionChanged -= Items_CollectionChanged;

			ActiveQueue.Items.Clear ();
			SelectedItems.Clear ();

			Messenger?.Unsubscribe<PropertyChangedMessage> (_propertyChangedMessageToken);
			Messenger?.Unsubscribe<Encoder100MulticastAddToQueueMessage> (_encoder100MulticastAddToQueueMessageToken);
			Messenger?.Unsubscribe<Encoder100UnicastAddToQueueMessage> (_encoder100UnicastAddToQueueMessageToken);
			Messenger?.Unsubscribe<PlaylistLoadStartedMessage> (_playlistPlayStartedMessageToken);

			PlayerContext.PropertyChanged -= PlayerContext_PropertyChanged;

			base.OnDisposeManaged ();
		}

		/// <summary>
		/// Only messages sent by this channel's queue are handled. Every handled message ends by
		/// raising all properties, even for property names the switch ignores.
		/// </summary>
		async void DoPropertyChangedMessage (PropertyChangedMessage obj)
		{
			if (obj.Sender != ActiveQueue)
				return;

			switch (obj.PropertyName) {
			case nameof (ActiveQueue.PlayMode):
			case nameof (ActiveQueue.Resolution):
			case nameof (ActiveQueue.PlayOnStartup):
				// When the device does not apply changes immediately, a change to play mode,
				// resolution or play-on-startup leads to a TakeConnector call for this channel.
				if (DeviceManagerService.DeviceContext.Device.ChangeExecutionMode != Devices.ChangeExecutionMode.Immediate)
				{
					await DeviceManagerService.TakeConnector(Channel);
				}
				break;
			case nameof(ActiveQueue.Status):
				// A status change resyncs the player state so the command availability follows the
				// device.
				await SetPlayerContextState();
				break;
			default:
				break;
			}
				
			RaiseAllPropertiesChanged ();
		}

		async void OnEncoder100MulticastAddToQueueMessage (Encoder100MulticastAddToQueueMessage obj)
		{
			await AddEncoder100ToPlayqueue (obj);
		}

		async void OnEncoder100UnicastAddToQueueMessage (Encoder100UnicastAddToQueueMessage obj)
		{
			await AddEncoder100ToPlayqueue (obj);
		}

		/// <summary>
		/// Reloads items and queue properties, then, if playback was requested, polls
		/// CanExecutePlay up to three times, one second apart. Trace: checks run with delay 1, 2
		/// and 3. A wait follows each failed check, so about three seconds can pass before giving
		/// up without playing.
		/// </summary>
		async void OnPlaylistLoadStarted (PlaylistLoadStartedMessage obj)
		{
			await UpdateActiveQueueItems();

			await DeviceManagerService.ActiveQueueUpdatePropertiesAsync (Channel);

			if (obj.StartPlayback) {
				var maxDelay = 3;
				var delay = 1;
				var execute = false;
				while (delay <= maxDelay && !execute) {
					if (CanExecutePlay) {
						execute = true;
						break;
					}
					await Task.Delay (1000);
					delay++;
				}

				if (execute) {
					await ActiveQueuePlay ();
				}
			}
		}

		/// <summary>
		/// An InsertIndex of -1 means append. With 5 items, index becomes 5, and
		/// AddActiveQueueItemToQueue sends device position 6. Items are reloaded only if the add
		/// was accepted.
		/// </summary>
		private async Task AddEncoder100ToPlayqueue (Encoder100AddMessage encAddMessage)
		{

			var index = encAddMessage.InsertIndex;

			if (encAddMessage.InsertIndex == -1) {
				index = ActiveQueueItemsCount;
			}

			if (await AddActiveQueueItemToQueue (encAddMessage.Item, index)) {
				await UpdateActiveQueueItems();
			}
		}

		private async Task SetPlayerContextState ()
		{
			// The cast relies on the queue status and PlayerState sharing numeric values.
			await PlayerContext.ForceStateChangeTo ((PlayerState)ActiveQueue.Status);
		}

		#region Data

		public ActiveQueue ActiveQueue 
		{
			get 
			{ 
				return _activeQueue; 
			}
			set 
			{ 
				_activeQueue = value; 
				RaisePropertyChanged (()=> ActiveQueue); 
			}
		}

		public int ActiveQueueItemsCount 
		{
			get
			{
				return ActiveQueue.Items.Count;
			}
		}

		/// <summary>
		/// Converts the device's one-based CurrentIndex to zero-based. Device 1 gives 0, and the
		/// setter adds 1 back.
		/// </summary>
		public int ActiveQueueCurrentIndex 
		{
			get
			{
				return ActiveQueue.CurrentIndex - 1;
			}
			set
			{
				ActiveQueue.CurrentIndex = value + 1;
				RaisePropertyChanged (() => ActiveQueueCurrentIndex);
			}
		}

		public bool IsActiveQueueEmpty 
		{
			get
			{
				return ActiveQueue.Items.Count == 0;
			}
		}

		public bool CanExecutePlay 
		{
			get
			{
				return PlayerContext.CanPlayAsync;
			}
		}

		public bool CanExecutePause 
		{
			get
			{
				return PlayerContext.CanPauseAsync;
			}
		}

		public bool CanExecuteStop 
		{
			get
			{
				return PlayerContext.CanStopAsync;
			}
		}

		public bool CanExecuteBackwards
		{
			get
			{
				// Skipping back is allowed when repeat is on or the current item is not the first.
				return PlayerContext.CanSkipBackwardsAsync && (ActiveQueue.IsRepeatEnabled || ActiveQueueCurrentIndex > 0);
			}
		}

		public bool CanExecuteForwards
		{
			get
			{
				// With 4 items and current index 3, 3 + 1 < 4 is false, so forward skip is
				// disabled unless repeat is on.
				return PlayerContext.CanSkipForwardsAsync && (ActiveQueue.IsRepeatEnabled || (ActiveQueueCurrentIndex + 1 < ActiveQueueItemsCount));
			}
		}

		public bool CanChangeResolution
		{
			get
			{
				return PlayerContext.CanChangeResolutionAsync;
			}
		}

		public bool CanChangeRepeat
		{
			get
			{
				return PlayerContext.CanChangeRepeatAsync;
			}
		}

		public bool CanRemoveSelectedItems
		{
			get
			{
				return PlayerContext.CanRemoveSelectedItemsAsync;
			}
		}

		public bool CanClearActiveQueue
		{
			get
			{
				return PlayerContext.CanClearActiveQueueAsync;
			}
		}

		public bool CanMoveItems
		{
			get
			{
				return PlayerContext.CanMoveItemsAsync;
			}
		}

		public override bool CanInsertItems 
		{
			get
			{
				return PlayerContext.CanInsertItemsAsync;
			}
		}
		
		public bool CanEditSelectedItem
		{
			get
			{
				return PlayerContext.CanEditSelectedItemAsync;
			}
		}

		public string PlayingText
		{
			get
			{
				return PlayerContext.PlayingText;
			}
		}

		public ObservableCollection<IActiveQueueItem> SelectedItems { get; set; }

		#endregion

		#region Behaviours

		/// <summary>
		/// A dropped playlist is loaded by matching its full name against the item name, passing
		/// false as the third argument. Any other item is inserted or moved, then the items are
		/// reloaded.
		/// </summary>
		protected async override void OnPreviewDrop (object dropItem)
		{
			if (dropItem is ActiveQueueDropContext)
			{
				var di = dropItem as ActiveQueueDropContext;

				if (di.ActiveQueueItem != null) {
					var activeQueueItem = ActiveQueueItemBase.FromIPlaylistDroppable (di.ActiveQueueItem);
					if (activeQueueItem != null) {
						if (activeQueueItem is ActiveQueueItemPlaylist) {
							var playlist = ConfigurationService.Configuration.Resources.Playlists.FirstOrDefault (p => p.FullName == activeQueueItem.Name);
							this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Drop_Playlist", string.Format("{0} {1} \"{2}\"", Channel.FullName, playlist.Number, playlist.Name));
							await DeviceManagerService.PlaylistLoadAsync (playlist, Channel, false);
						} 
						else {
							switch (di.PlaylistItemDragBehviour) {
							case PlaylistItemDragBehviour.Insert:
								this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Drop_Insert", string.Format("{0} \"{1}\" {2}", Channel.FullName, activeQueueItem.Path, di.InsertIndex));
								await AddActiveQueueItemToQueue (activeQueueItem, di.InsertIndex);
								break;
							case PlaylistItemDragBehviour.Move:
								// Dropping before the item's current position shifts the target by
								// one. For an item at Index 5, a drop at 2 gives 3, and a drop at
								// 7 stays 7.
								int newIndex = di.InsertIndex;
								if (di.InsertIndex < activeQueueItem.Index)
									newIndex = di.InsertIndex + 1;

								this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Drop_Move", string.Format("{0} \"{1}\" {2} {3}", Channel.FullName, activeQueueItem.Path, activeQueueItem.Index, newIndex));
								await DeviceManagerService.ActiveQueueMoveItemAsync(Channel, activeQueueItem.Index, newIndex );
								break;
							}
							await UpdateActiveQueueItems();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false without calling the device when the queue already holds
		/// MaxPlayQueueItemsCount items. Otherwise it converts the zero-based index to the device's
		/// one-based position.
		/// </summary>
		private async Task<bool> AddActiveQueueItemToQueue (IActiveQueueItem activeQueueItem, int index)
		{
			if (ActiveQueueItemsCount >= MaxPlayQueueItemsCount)
				return false;

			await DeviceManagerService.ActiveQueueAddItemAsync (this.Channel, activeQueueItem, index + 1);
			return true;
		}

		public ObservableCollection<Resolution> Resolutions {get; private set;}

		/// <summary>
		/// Syncs by difference instead of replacing the list. Local items missing from the device
		/// list are removed, then new ones are inserted at Index - 1, clamped to the current count.
		/// Equality comes from the items' own Equals and GetHashCode. Items already present keep
		/// their place and are not reordered. Example: with 2 local items, a new item of Index 5
		/// goes in at position 2.
		/// </summary>
		public async Task UpdateActiveQueueItems ()
		{
			IList<IActiveQueueItem> newActiveQueueItems = await DeviceManagerService.ActiveQueueGetItemsAsync (this.Channel);
			foreach (var item in System.Linq.Enumerable.Except(ActiveQueue.Items,newActiveQueueItems).ToList()) 
			{
				ActiveQueue.Items.Remove (item);
			}

			foreach (var item in System.Linq.Enumerable.Except(newActiveQueueItems,ActiveQueue.Items).ToList()) 
			{
				ActiveQueue.Items.Insert (Math.Min(item.Index - 1, ActiveQueue.Items.Count), item);
			}
			RaisePropertyChanged (()=> IsActiveQueueEmpty);
		}

		#endregion


		#region Commands

		[MvxCommand("ActiveQueuePlay")]
		public async Task ActiveQueuePlay()
		{
			// Each command reports usage with the channel name, or an empty string when Channel is
			// null, then delegates to PlayerContext.
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Play", Channel?.FullName ?? "");	
			await PlayerContext.PlayAsync ();

		}

		[MvxCommand("ActiveQueuePause")]
		public async Task ActiveQueuePause()
		{
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Pause", Channel?.FullName ?? "");	
			await PlayerContext.PauseAsync ();
		}

		[MvxCommand("ActiveQueueStop")]
		public async Task ActiveQueueStop()
		{
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Stop", Channel?.FullName ?? "");	
			await PlayerContext.StopAsync ();
		}

		[MvxCommand("ActiveQueuePrevious")]
		public async Task ActiveQueuePrevious()
		{
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Previous", Channel?.FullName ?? "");	
			await PlayerContext.PreviousAsync ();
		}

		[MvxCommand("ActiveQueueNext")]
		public async Task ActiveQueueNext()
		{
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_Next", Channel?.FullName ?? "");	
			await PlayerContext.NextAsync ();
		}

		/// <summary>
		/// The second attribute argument names the property used as this command's can-execute
		/// condition.
		/// </summary>
		[MvxCommand("ActiveQueueRemoveItem", "CanRemoveSelectedItems")]
		public async Task ActiveQueueRemoveItem()
		{
			// The usage text lists the Index of every selected item.
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_RemoveItems", Channel?.FullName + " " + String.Join (", ", SelectedItems?.Select (i => i.Index)));	
			await PlayerContext.RemoveSelectedItemsAsync ();
		}

		[MvxCommand("ActiveQueueClearQueue", "CanClearActiveQueue")]
		public async Task ActiveQueueClearQueue()
		{
			this.UsageReporting.ReportUsage(nameof(ActiveQueueViewModel) + "_ClearQueue", Channel?.FullName ?? "");	
			await PlayerContext.ClearActiveQueueAsync ();
		}

		[MvxCommand("ActiveQueueEditSelectedItem", "CanEditSelectedItem")]
		public async Task ActiveQueueEditSelectedItem()
		{
			// Items are handled in descending index order. Each gets its own dialog, which is
			// disposed afterwards. The edit is applied only when Update is chosen.
			foreach (var item in SelectedItems.OrderByDescending (a => a.Index)) {
				using (var dlg = ObjectCreator.CreateAndStart<EditQueueItemDialogViewModel>(new { item, activeQueue = ActiveQueue })) {
					if ( await InteractionService.ShowDialogAsync<EditQueueItemDialogButtons> (dlg) == EditQueueItemDialogButtons.Update) {
						await PlayerContext.EditSelectedItemAsync (item);
					}
				}
			}
		}

		[MvxCommand("ActiveQueueSaveAsPlaylist")]
		public async Task ActiveQueueSaveAsPlaylist()
		{
			try {

				// Offers only playlists with a non-blank name that belong to the same card as this
				// channel.
				var playlists = this.ConfigurationService.Configuration.Resources.Playlists.Where (p => !String.IsNullOrWhiteSpace (p.Name)
				&&  p.Slot == this.Channel.Card.FullName);
				SaveQueueAsPlaylistDialogViewModel dlg = ObjectCreator.CreateAndStart<SaveQueueAsPlaylistDialogViewModel> (new { playlists, channel = this.Channel });
				dlg.Resolution = ActiveQueue.Resolution;
				await this.InteractionService.ShowDialogAsync<SaveQueueAsPlaylistDialogButtons> (dlg);
				if (dlg.Result == SaveQueueAsPlaylistDialogButtons.Save)
				{
					// The save message is published only when Save was chosen. It carries the
					// dialog, the queue and whether a new playlist is being created.
					this.Messenger?.Publish (new PlaylistPlayqueueSaveMessage (this, dlg, this.ActiveQueue, dlg.IsNewPlaylist));
				}
				dlg = null;
			}
			catch (Exception ex) {
				// Any exception is logged under the IPS tag with its message and then swallowed.
				Mvx.TaggedError ("IPS", String.Format (" {0}.ActiveQueueSaveAsPlaylist: {1}", this, ex.Message));
			}
		}

		#endregion

	}
}
