/*
 * A view model for one playlist in a media browser dialog, wrapping a PlaylistItem whose inner
 * Playlist (Item.Item) holds the items and the unsaved-changes flag. OnCreate subscribes to
 * drag-start messages, which toggle the drop targets, and listens for property changes on the
 * playlist to mark it dirty; OnDisposeManaged undoes both. Drops, inserts, item edits, removals
 * and clears go to DeviceManagerService and are then followed by UpdatePlaylistItems, which
 * reconciles the local Items list with the device's list. The remaining commands report usage and
 * either call the service or publish messenger messages for other view models to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;

using MvvmCross.Core.ViewModels;

using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.Resources;
using System.Windows.Input;
using System.Linq.Expressions;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class PlaylistMediaBrowserItemViewModel: MediaBrowserItemViewModelBase<PlaylistItem>
    {
        #region Attributes

        /// <summary>
        /// Kept so OnDisposeManaged can unsubscribe the same subscription made in OnCreate.
        /// </summary>
        private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _isDragStartedChangedMessageToken;

        /// <summary>
        /// Drop sources whose runtime type is in this list are refused; the constructor adds this
        /// class itself.
        /// </summary>
        public List<Type> DropUnSupportedItemTypes { get; set; }
        /// <summary>
        /// Filled in the constructor with the two active queue item types that can be dragged.
        /// </summary>
        public List<Type> DragSupportedItemTypes { get; set; }

        private IActiveQueueItem _selectedItem;
        public IActiveQueueItem SelectedItem
        {
            get { return _selectedItem; }
            // Raises change for every property, not only SelectedItem, so bound views re-read all
            // of them.
            set { _selectedItem = value; RaiseAllPropertiesChanged ();}
        }

        private bool _showDropTagets;
        public bool ShowDropTagets
        {
            get { return _showDropTagets; }
            set
            {
                _showDropTagets = value;
                RaisePropertyChanged(() => ShowDropTagets);
            }
        }

        #endregion

        #region Lifecycle

        public PlaylistMediaBrowserItemViewModel ()
        {
            DropUnSupportedItemTypes = new List<Type> ();
            DropUnSupportedItemTypes.Add (typeof(PlaylistMediaBrowserItemViewModel));
            DragSupportedItemTypes = new List<Type> ();
            DragSupportedItemTypes.Add (typeof(ActiveQueueItemFile));
            DragSupportedItemTypes.Add (typeof(ActiveQueueItemIPStream));
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // The returned token must be kept, or the subscription cannot be removed on dispose.
            _isDragStartedChangedMessageToken = Messenger.Subscribe<DragStartedChangedMessage>(this.OnDragStartedChanged);
            // Item and Item.Item must be non-null by the time OnCreate runs, since the handler is
            // attached here.
            Item.Item.PropertyChanged += Item_PropertyChanged;
        }

        void Item_PropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            HasUnsavedChanges = true;
            // CanPlaylistSave is derived from the flag, so it is raised separately to refresh the
            // Save command's can-execute state.
            RaisePropertyChanged(() => CanPlaylistSave);
        }

        protected override void OnDisposeManaged()
        {
            // Both subscriptions made in OnCreate are removed before the base cleanup runs.
            Messenger.Unsubscribe<DragStartedChangedMessage>(_isDragStartedChangedMessageToken);

            Item.Item.PropertyChanged -= Item_PropertyChanged;

            base.OnDisposeManaged();
        }

        private void OnDragStartedChanged(DragStartedChangedMessage obj)
        {
            // Targets show only while a drag is in progress and the sender's runtime type is
            // accepted; a drag started by another PlaylistMediaBrowserItemViewModel therefore
            // keeps them hidden.
            ShowDropTagets = obj.IsDragStarted && CanSupportDrop(obj.Sender.GetType());
        }
        #endregion

        #region Properties

        // declare properties to identify in view
        public bool IsPLaylistItem { get { return true; } }

        public bool CanSupportDrop(Type dropItemType)
        {
            // An exact type match only; a subclass of a listed type is still accepted.
            return !DropUnSupportedItemTypes.Contains(dropItemType);
        }

        public bool HasUnsavedChanges
        {
            // The flag lives on the playlist model, not in this view model, and only this class
            // can set it.
            get{ return Item.Item.HasUnsavedChanges;}
            private set
            { Item.Item.HasUnsavedChanges = value; }
        }

        public bool CanInsertItems { get { return true; } }

        public bool CanPlaylistLoad { get { return true; } }
        public bool CanMoveItems { get { return true; } }
        public bool CanPlaylistSave { get { return HasUnsavedChanges; } }
        #endregion

        #region Methodes
        public async Task AddEncoder100ToPlaylist(Encoder100AddMessage encAddMessage)
        {
            int insertIndex = encAddMessage.InsertIndex;
            // -1 means append: with 5 items, insertIndex becomes 5, and
            // AddActiveQueueItemToPlaylist then sends position 6 to the device.
            if(encAddMessage.InsertIndex == -1)
            {
                insertIndex = this.Item.NumberOfPlaylistItems;
            }

            await AddActiveQueueItemToPlaylist (encAddMessage.Item, insertIndex);
            await UpdatePlaylistItems ();
        }

        public async Task UpdatePlaylistItems()
        {
            Playlist pl = Item.Item;
            // The device's list is the source of truth; the local list is brought into line with
            // it.
            var desc = await DeviceManagerService.PlaylistGetItemsAsync (pl);
            // Except compares by the item type's equality; ToList materialises the result before
            // pl.Items is changed during the loop.
            foreach (var removeItem in pl.Items.Except (desc).ToList())
            {
                pl.Items.Remove (removeItem);
            }

            foreach (var updateItem in desc.Except (pl.Items).ToList())
            {
                // Device indexes are 1-based: Index 3 goes to position 2, while Index 10 with 4
                // local items is clamped to 4 and appended.
                pl.Items.Insert (Math.Min(updateItem.Index - 1, pl.Items.Count), updateItem);
            }
            // Any refresh marks the playlist unsaved, even when nothing changed.
            HasUnsavedChanges = true;
            RaiseAllPropertiesChanged ();
        }

        /// <summary>
        /// Runs through PreviewDropCommand; async void because MvxCommand&lt;object&gt; takes an
        /// Action.
        /// </summary>
        protected async void OnPreviewDrop(object dropItem)
        {
            // Any other drop payload, or a context without an item, is ignored.
            if(dropItem is ActiveQueueDropContext && ((ActiveQueueDropContext)dropItem).ActiveQueueItem != null)
            {
                ActiveQueueDropContext dropContext = (ActiveQueueDropContext)dropItem;

                if (DropUnSupportedItemTypes.Contains (dropContext.ActiveQueueItem.GetType()))
                {
                    return;
                }
                IActiveQueueItem incItem = null;
                // A null result means the dropped item cannot become an active queue item, and the
                // drop is ignored.
                incItem = ActiveQueueItemBase.FromIPlaylistDroppable (dropContext.ActiveQueueItem);
                if(incItem == null)
                    return;
                switch(dropContext.PlaylistItemDragBehviour)
                {
                    case PlaylistItemDragBehviour.Move:
                    {
                        int insertIndex = dropContext.InsertIndex;
                        // Moving toward the start shifts the target by one: an item at 5 dropped
                        // at 2 goes to 3, while an item at 2 dropped at 5 stays at 5.
                        if(dropContext.InsertIndex < incItem.Index)
                            insertIndex = dropContext.InsertIndex + 1;
                        UsageReporting.ReportUsage ("PlaylistMediaBrowser_Drop_Move", String.Format("{0} \"{1}\" {2} {3}", Item.Item.FullName, incItem.Path, incItem.Index, insertIndex));
                        await DeviceManagerService.PlaylistMoveItemAsync (Item.Item, incItem.Index, insertIndex);
                        break;
                    }

                    case PlaylistItemDragBehviour.Insert:
                    {
                        UsageReporting.ReportUsage ("PlaylistMediaBrowser_Drop_Insert", String.Format("{0} \"{1}\" {2}", Item.Item.FullName, incItem.Path, dropContext.InsertIndex));
                        // The raw index is passed on; the +1 is added in
                        // AddActiveQueueItemToPlaylist.
                        await AddActiveQueueItemToPlaylist (incItem, dropContext.InsertIndex);
                        break;
                    }
                }
                // Runs after either case, and also when the behaviour matches neither case and
                // nothing was sent.
                await UpdatePlaylistItems ();
            }
        }

        /// <summary>
        /// Adds 1 to the given index before calling the service, so index 0 becomes position 1.
        /// </summary>
        private async Task AddActiveQueueItemToPlaylist(IActiveQueueItem activeQueueItem, int index)
        {
            // insert at + 1;
            await DeviceManagerService.PlaylistInsertItemAtAsync (Item.Item, activeQueueItem, index + 1);
        }
        #endregion

        #region Commands

        public ICommand PreviewDropCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards.
                _PreviewDropCommand = _PreviewDropCommand ?? new MvxCommand<object>(OnPreviewDrop);
                return _PreviewDropCommand;
            }
            set
            {
                // A value that is not an MvxCommand<object> stores null, so the next read
                // recreates the default command.
                _PreviewDropCommand = value as MvxCommand<object>;
                RaisePropertyChanged(() => PreviewDropCommand);
            }
        }

        private MvxCommand<object> _PreviewDropCommand;

        [MvxCommand("PlaylistEdit")]
        public async Task PlaylistEdit()
        {
            // handle edit
            try
            {
                UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistEdit", Item.Name + " " + Item.Slot);
                // Opens the dialog in edit mode for this item's channel, prefilled with the
                // current name and resolution.
                AddEditPlaylistDialogViewModel dlg = ObjectCreator.CreateAndStart<AddEditPlaylistDialogViewModel> (new FromIndexType<bool, Model.Media4KInputConnector> (isEditMode: true, index: Item.Channel));
                dlg.Name = Item.Name;
                dlg.Resolution = Item.Resolution;
                await InteractionService.ShowDialogAsync (dlg);
                // Changes are copied back only on Accepted; publishing the message lets other view
                // models act on the edit.
                if (dlg.Result == AddEditPlaylistDialogButtons.Accepted)
                {
                    Item.Name = dlg.Name;
                    Item.Resolution = dlg.Resolution;
                    Messenger.Publish (new PlaylistEditMessage (this, Item));
                }
                dlg = null;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the command always completes normally.
                MvvmCross.Platform.Mvx.TaggedError ("IPS", String.Format (" {0}.PlaylistEdit: {1} {2} {3}", this, Item.Name, Item.Slot, ex.Message));
            }
        }

        [MvxCommand("PlaylistRemove")]
        public async Task PlaylistRemove()
        {
            try
            {
                UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistRemove", Item.Name + " " + Item.Slot);
                var dlgSettings = new DialogSettings()
                {
                    AffirmativeButtonText = "Yes, remove playlist"
                };
                // Only an Affirmative answer publishes the remove message; the removal itself is
                // left to whoever handles PlaylistRemoveMessage.
                MessageDialogButtons assure= await InteractionService.ShowMessageDialogAsync (LocalStrings.Playlist_Remove_Warning_Header, String.Format(LocalStrings.Playlist_Remove_Warning, Item.Item.Name), MessageDialogOptions.DestructiveAffirmativeAndNegative, dlgSettings);
                if (assure == MessageDialogButtons.Affirmative)
                {
                    UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistRemove_Remove", Item.Name + " " + Item.Slot);
                    Messenger.Publish (new PlaylistRemoveMessage (this, Item));
                }
                else
                {
                    UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistRemove_Cancel", Item.Name + " " + Item.Slot);
                }
            }
            catch (Exception ex)
            {
                MvvmCross.Platform.Mvx.TaggedError ("IPS", String.Format (" {0}.PlaylistRemove: {1} {2} {3}", this, Item.Name, Item.Slot, ex.Message));
            }
        }

        [MvxCommand("PlaylistShowDetails")]
        public void PlaylistShowDetails()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_ShowDetails", Item.Name + " " + Item.Slot);
            // Only the message is published; handlers decide what details to show.
            Messenger.Publish(new PlaylistShowDetailsMessage(this));
        }

        /// <summary>
        /// Both load commands are gated by CanPlaylistLoad, which always returns true.
        /// </summary>
        [MvxCommand("PlaylistLoad", "CanPlaylistLoad")]
        public async Task PlaylistLoad()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistLoad", Item.Name + " " + Item.Slot);
            await LoadPlaylist(false);
        }

        [MvxCommand("PlaylistLoadAndPlay", "CanPlaylistLoad")]
        public async Task PlaylistLoadAndPlay()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistLoadAndPlay", Item.Name + " " + Item.Slot);
            await LoadPlaylist(true);
        }

        private async Task LoadPlaylist(bool startPlayback = false)
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_LoadPlaylist", String.Format("{0} {1} {2}", Item.Name, Item.Slot, startPlayback));
            // startPlayback is false for PlaylistLoad and true for PlaylistLoadAndPlay.
            await DeviceManagerService.PlaylistLoadAsync (Item.Item, Item.Channel, startPlayback);
        }

        [MvxCommand("PlaylistClearItems")]
        public async Task PlaylistClearItems()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistClearItems", Item.Name + " " + Item.Slot);
            await DeviceManagerService.PlaylistClearItemsAsync(Item.Item);
            // Pulls the now-empty device list, which also marks the playlist unsaved.
            await UpdatePlaylistItems();
        }

        [MvxCommand("PlaylistSave", "CanPlaylistSave")]
        public async Task PlaylistSave()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistSave", Item.Name + " " + Item.Slot);

            // Device playlist resources are refreshed before the save call.
            await DeviceManagerService.DeviceContext.UpdateResourcesPlaylistsAsync ();

            await DeviceManagerService.PlaylistSaveAsync(Item.Item);
            // Cleared only after the save completes; RaiseAllPropertiesChanged then refreshes
            // CanPlaylistSave.
            HasUnsavedChanges = false;
            RaiseAllPropertiesChanged ();
        }

        [MvxCommand("PlaylistEditSelectedItem")]
        public async Task PlaylistEditSelectedItem()
        {
            // Reported even with nothing selected, where the name part is empty.
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistEditSelectedItem", (SelectedItem == null ? null : SelectedItem.Name) + " " + Item.Slot);
            if(SelectedItem != null)
            {
                // make a copy
                ActiveQueueItemPlaylist updateItem = (ActiveQueueItemPlaylist)SelectedItem.ShallowCopy<ActiveQueueItemPlaylist> ();
                // The using block disposes the dialog view model once the dialog is done.
                using (var dlg = ObjectCreator.CreateAndStart<EditQueueItemDialogViewModel> (new FromIndexType<IActiveQueueItem> (updateItem)))
                {

                    // show dialog
                    if (await InteractionService.ShowDialogAsync<EditQueueItemDialogButtons> (dlg) == EditQueueItemDialogButtons.Update)
                    {
                        await DeviceManagerService.PlaylistEditItemAsync(Item.Item, updateItem);
                        await UpdatePlaylistItems ();
                        // Reselected by Index because the refresh may swap in a different object;
                        // null if no item has that index.
                        SelectedItem = Item.Item.Items.FirstOrDefault (i => i.Index == updateItem.Index);
                    }

                }
            }
        }


        [MvxCommand("PlaylistRemoveItem")]
        public async Task PlaylistRemoveItem()
        {
            UsageReporting.ReportUsage ("PlaylistMediaBrowser_PlaylistRemoveItem", (SelectedItem == null ? null : SelectedItem.Name) + " " + Item.Slot);
            if(SelectedItem != null)
            {
                // Removed by the selected item's device index, then the local list is refreshed.
                await DeviceManagerService.PlaylistRemoveItemAtAsync(Item.Item, SelectedItem.Index);
                await UpdatePlaylistItems ();
            }
        }
        #endregion
    }
}
