/*
 * Shows the provider's stored playlists as browser item view models in Items and keeps that list
 * in step with playlist messages. Create subscribes to play-queue save and encoder add messages,
 * which stay active until OnDisposeManaged, then loads the list. OnNavigatingTo adds the remove
 * and edit subscriptions and the collection hook and reloads; OnNavigatingFrom undoes these and
 * cancels loading. LoadItems keeps its CancellationTokenSource in _cts, so a newer load cancels an
 * older one. Adds, saves, edits and removals go to the provider first and are then mirrored into
 * Items.
 */
using System;
using System.Collections.Async;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class PlaylistsMediaProviderViewModel :
        MediaProviderViewModelBase<PlaylistsContentProvider>
    {
        public string ProviderName { get { return Provider?.Name; } }

        public bool IsRootEmpty { get { return Items.Count() == 0; } }

        /// <summary>
        /// Compares the provider's used slots (0 when there is no provider) with the fixed limit of
        /// 20, so 20 used slots make this true and disable AddPlaylist through
        /// CanExecuteAddPlaylist.
        /// </summary>
        public bool IsFull { get { return SavedItems_Count >= Items_Total; } }

        private ObservableCollection<IMediaBrowserItemViewModel> _items = new ObservableCollection<IMediaBrowserItemViewModel>();
        bool _loading = false;

        public bool IsLoading { get { return _loading; } set { _loading = value; RaisePropertyChanged(() => IsLoading); } }
        public int SavedItems_Count { get { return Provider?.UsedPlaylistSlots ?? 0; } }
        public int Items_Total { get { return 20; } }
        public ObservableCollection<IMediaBrowserItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        IMediaBrowserItemViewModel _selectedItem;
        public IMediaBrowserItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        bool _isDragStarted;
        /// <summary>
        /// A drag message is published only when the value really changes and an item is selected,
        /// but the field and the property notification are updated in every case.
        /// </summary>
        public bool IsDragStarted
        {
            get { return _isDragStarted; }
            set
            {
                if (_isDragStarted != value && SelectedItem != null)
                {
                    Messenger.Publish(new DragStartedChangedMessage(SelectedItem, value));
                }
                _isDragStarted = value;
                RaisePropertyChanged(() => IsDragStarted);
            }
        }

        /// <summary>
        /// The constructor fills this with the playlist item view model type only.
        /// </summary>
        public List<Type> DragSupportedItemTypes { get; } = new List<Type>();
        public MediaBrowserItemViewModelFactory Factory { get; } = new MediaBrowserItemViewModelFactory();

        /// <summary>
        /// Any add, remove or clear raises change for every property, so derived values such as
        /// IsRootEmpty and IsFull are re-read by bindings.
        /// </summary>
        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaiseAllPropertiesChanged();
        }

        MvxSubscriptionToken _playlistRemoveMessageToken;
        MvxSubscriptionToken _playlistEditMessageToken;
        MvxSubscriptionToken _playlistPlayqueueSaveMessageToken;
        MvxSubscriptionToken _encoder100MulticastAddToPlaylistMessageToken;
        MvxSubscriptionToken _encoder100UnicastAddToPlaylistMessageToken;
        public PlaylistsMediaProviderViewModel()
        {
            DragSupportedItemTypes.Add(typeof(PlaylistMediaBrowserItemViewModel));
        }

        /// <summary>
        /// The subscription tokens are kept in fields so that OnDisposeManaged can end exactly
        /// these subscriptions.
        /// </summary>
        public override void Create(PlaylistsContentProvider provider)
        {
            base.Create(provider);

            _playlistPlayqueueSaveMessageToken = Messenger.Subscribe<PlaylistPlayqueueSaveMessage>(PlaylistPlayqueueSaveRequestedAsync);
            _encoder100MulticastAddToPlaylistMessageToken =
                Messenger.SubscribeOnMainThread<Encoder100MulticastAddToPlaylistMessage>(OnEncoder100MulticastAddToPlaylistMessage);
            _encoder100UnicastAddToPlaylistMessageToken =
                Messenger.SubscribeOnMainThread<Encoder100UnicastAddToPlaylistMessage>(OnEncoder100UnicastAddToPlaylistMessage);

            // OnNavigatingTo calls LoadItems again, and that call cancels this load if it is still
            // running.
            LoadItems();
        }

        CancellationTokenSource _cts;
        public override void OnNavigatingTo()
        {
            _playlistRemoveMessageToken = Messenger.Subscribe<PlaylistRemoveMessage>(PlaylistRemoveRequestedAsync);
            _playlistEditMessageToken = Messenger.Subscribe<PlaylistEditMessage>(PlaylistEditRequestedAsync);
            Items.CollectionChanged += Items_CollectionChanged;

            LoadItems();

            RaisePropertyChanged(() => SelectedItem);
            RaisePropertyChanged(() => SavedItems_Count);

            base.OnNavigatingTo();
        }

        /// <summary>
        /// Cancelling here leaves _cts unchanged, so the running load's finally block still clears
        /// IsLoading.
        /// </summary>
        public override void OnNavigatingFrom()
        {
            Items.CollectionChanged -= Items_CollectionChanged;
            Messenger.Unsubscribe<PlaylistRemoveMessage>(_playlistRemoveMessageToken);
            Messenger.Unsubscribe<PlaylistEditMessage>(_playlistEditMessageToken);
            _cts?.Cancel();
            base.OnNavigatingFrom();
        }

        protected override void OnDisposeManaged()
        {
            // The cast assumes every entry is a playlist item view model, which holds for items
            // built by LoadItems and AddNewPlaylistMediaBrowserItem.
            foreach (var item in Items)
            {
                (item as PlaylistMediaBrowserItemViewModel).Dispose();
            }

            Messenger.Unsubscribe<PlaylistPlayqueueSaveMessage>(_playlistPlayqueueSaveMessageToken);
            Messenger.Unsubscribe<Encoder100MulticastAddToPlaylistMessage>(_encoder100MulticastAddToPlaylistMessageToken);
            Messenger.Unsubscribe<Encoder100UnicastAddToPlaylistMessage>(_encoder100UnicastAddToPlaylistMessageToken);

            Items.Clear();
            base.OnDisposeManaged();
        }

        /// <summary>
        /// Trace: call A sets _cts to A, then call B cancels A and sets _cts to B. A's enumeration
        /// throws OperationCanceledException, which is logged, and A's finally sees _cts is B, so
        /// it leaves IsLoading true for B to clear.
        /// </summary>
        public async void LoadItems()
        {
            //cancel current LoadItems, if any still running
            _cts?.Cancel(true);
            var cts = new CancellationTokenSource();
            _cts = cts;

            IsLoading = true;
            try
            {
                try
                {
                    // Old item view models are disposed before the clear, and the list is rebuilt
                    // through Factory in the provider's enumeration order.
                    foreach (var item in Items)
                    {
                        var playlist = item as PlaylistMediaBrowserItemViewModel;
                        playlist.Dispose();
                    }

                    Items.Clear();
                    // The token stops the enumeration on cancel, but items already added stay in
                    // the collection until the next load clears them.
                    await Provider.GetStoredPlaylists().ForEachAsync(item =>
                    {
                        Items.Add(Factory.Create(item));
                    }, cts.Token);
                }
                catch (OperationCanceledException ex)
                {
                    Mvx.TaggedTrace("playlist", "LoadItems canceled", ex);
                }
            }
            finally
            {
                //reset 'busy' state if we were not cancelled
                if (cts == _cts)
                {
                    _cts = null;
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// The message is forwarded only to a selected playlist item; with no selection, or another
        /// item type selected, it is ignored.
        /// </summary>
        async void OnEncoder100MulticastAddToPlaylistMessage(Encoder100MulticastAddToPlaylistMessage obj)
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem is PlaylistMediaBrowserItemViewModel)
            {
                await (SelectedItem as PlaylistMediaBrowserItemViewModel).AddEncoder100ToPlaylist(obj);
            }
        }

        async void OnEncoder100UnicastAddToPlaylistMessage(Encoder100UnicastAddToPlaylistMessage obj)
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem is PlaylistMediaBrowserItemViewModel)
            {
                await (SelectedItem as PlaylistMediaBrowserItemViewModel).AddEncoder100ToPlaylist(obj);
            }
        }

        public bool CanExecuteAddPlaylist
        {
            get { return !IsFull; }
        }

        /// <summary>
        /// Cause the device manager to create a new playlist on the device,
        /// create a corresponding PlaylistMediaBrowserItemViewModel (item) and add it to this.Items heirarchy.
        /// </summary>
        [MvxCommand("AddPlaylist", "CanExecuteAddPlaylist")]
        public async Task AddPlaylist()
        {
            try
            {
                // The dialog is opened with ConfigureForm off and the provider's channel as its
                // media input.
                var dialog = ObjectCreator.CreateAndStart<AddEditPlaylistDialogViewModel>(new
                {
                    ConfigureForm = false,
                    MediaInput = Provider.Channel
                });

                await InteractionService.ShowDialogAsync(dialog);

                // Only an accepted dialog creates a playlist. The channel card's FullName is
                // passed as the slot, and the new item becomes the selection.
                if (dialog.Result == AddEditPlaylistDialogButtons.Accepted)
                {
                    SelectedItem = await AddNewPlaylistMediaBrowserItem(dialog.Name, dialog.Resolution, dialog.Channel.Card.FullName);
                }
            }
            catch (Exception ex)
            {
                // Failures from the dialog or from creation are logged and not rethrown, so the
                // command never faults.
                Mvx.TaggedError("IPS", string.Format(" {0}.AddIPStream: {1}", new object[] { this, ex.Message }));
            }
        }

        /// <summary>
        /// Cause the device manager to create a new playlist in the device channel specified via parameters,
        /// create a corresponding PlaylistMediaBrowserItemViewModel (item),
        /// add it to this.Items heirarchy and return it.
        /// </summary>
        private async Task<IMediaBrowserItemViewModel> AddNewPlaylistMediaBrowserItem(string name, Resolution resolution, string slot)
        {
            //Create item and add to Items
            var playlist = await Provider.AddNewStoredPlaylistAsync(name, resolution, slot);
            var item = Factory.Create(playlist);
            // Number is one-based. With 5 items, Number 3 inserts at index 2. Number 6 inserts at
            // index 5, which equals Count and so appends. Number 8 gives 7 > 5 and appends,
            // because Insert would throw past the end.
            if ((item.Item as PlaylistItem).Number - 1 > this.Items.Count)
            {
                this.Items.Add(item);
            }
            else
            {
                this.Items.Insert((int)(item.Item as PlaylistItem).Number - 1, item);
            }
            return item;
        }

        /// <summary>
        /// A new playlist is created, or an existing one is found by Number and renamed. Its device
        /// content is then cleared, refilled from the queue, fetched back from the device and
        /// finally saved to the stored playlists.
        /// </summary>
        async void PlaylistPlayqueueSaveRequestedAsync(PlaylistPlayqueueSaveMessage obj)
        {
            PlaylistMediaBrowserItemViewModel playlistItemVM = null;
            //Add new playlist
            if (obj.CreateNewPlaylist)
            {
                var i = await AddNewPlaylistMediaBrowserItem(obj.Details.Name, obj.Details.Resolution, obj.Details.Channel.Card.FullName);
                playlistItemVM = i as PlaylistMediaBrowserItemViewModel;
            }
            //Update existing playlist
            else
            {
                // If no item has the message's Number, the save is dropped silently with nothing
                // cleared or written.
                playlistItemVM = Items.FirstOrDefault(p => (p.Item as PlaylistItem).Number == obj.Details.Number) as PlaylistMediaBrowserItemViewModel;
                if (playlistItemVM == null)
                    return;
                playlistItemVM.Item.Name = obj.Details.Name;
                playlistItemVM.Item.Resolution = obj.Details.Resolution;
            }
            // Clearing first makes the playlist end up holding only the queue's items, not those
            // items appended to old content.
            await playlistItemVM.PlaylistClearItems();

            //Insert items into playlist at device
            foreach (var item in obj.ActiveQueue.Items)
            {
                // Queue indexes are the device's one-based positions. Inserts are awaited one by
                // one so they reach the device in queue order.
                await DeviceManagerService.PlaylistInsertItemAtAsync(playlistItemVM.Item.Item, item, item.Index);
            }

            //Fetch playlist from device and update this.Items content
            await playlistItemVM.UpdatePlaylistItems();

            // Update persistant (stored) playlists content
            await this.UpdateItemAsync(playlistItemVM.Item);
        }

        async void PlaylistEditRequestedAsync(PlaylistEditMessage obj)
        {
            await this.UpdateItemAsync(obj.Item);
        }

        /// <summary>
        /// Errors from the provider are logged with the playlist name and are not rethrown, so
        /// message handlers calling this never fault on update failures.
        /// </summary>
        public async Task UpdateItemAsync(PlaylistItem item)
        {
            try
            {
                await Provider.UpdateStoredPlaylistAsync(item);
            }
            catch (Exception ex)
            {
                Mvx.TaggedError("IPS", string.Format(" {0}.UpdateItem: {1} {2}", new object[] { this, item.Name, ex.Message }));
            }
        }

        async void PlaylistRemoveRequestedAsync(PlaylistRemoveMessage obj)
        {
            await this.RemovePlaylistItemAsync(obj.Item);
        }

        /// <summary>
        /// The provider removal runs first; if it throws, Items is left unchanged. The match is by
        /// the inner Item, and if nothing matches, Remove does nothing.
        /// </summary>
        public async Task RemovePlaylistItemAsync(PlaylistItem item)
        {
            try
            {
                await Provider.RemoveStoredPlaylistAsync(item);
                var removeItem = Items.FirstOrDefault(i => (i.Item as PlaylistItem).Item == item.Item);
                this.Items.Remove(removeItem);
            }
            catch (Exception ex)
            {
                Mvx.TaggedError("IPS", string.Format(" {0}.RemovePlaylistItem: {1} {2}", new object[] { this, item.Name, ex.Message }));
            }
        }
    }
}
