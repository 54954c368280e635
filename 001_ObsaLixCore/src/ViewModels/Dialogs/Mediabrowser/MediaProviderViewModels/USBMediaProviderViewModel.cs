/*
 * View model for browsing USB storage on a channel's card. Create must be called first: it sets
 * the provider and pause source, builds a USBMediaContext that loads items and holds the loading
 * state, and subscribes to hot-plug messages until disposal. Navigation is indirect: commands
 * publish NavigateToFolderMessage, and only between OnNavigatingTo and OnNavigatingFrom does a
 * handler pass folders under this provider's root to Context.LoadItemsAsync. Any Context property
 * change re-raises every property, so state-derived flags stay current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ObsaLix.Core.Behaviors;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class USBMediaProviderViewModel : MediaProviderViewModelBase<USBContentProvider>, IClipboardCopyable
    {
        private ObservableCollection<IMediaBrowserItemViewModel> _items = new ObservableCollection<IMediaBrowserItemViewModel>();

        private FolderItem _currentFolderItem;

        public PauseTokenSource ListDirectoryPauser { get; set; }

        /// <summary>
        /// Null when there is no provider or the card is not a Media4KInputCard; Free and TotalSize
        /// fall back to 0 in those cases.
        /// </summary>
        public string Label => (Provider?.Channel.Card as Media4KInputCard)?.Storage.USB.Name;

        public long Free => (Provider?.Channel.Card as Media4KInputCard)?.Storage.USB.Free ?? 0;

        public long TotalSize => (Provider?.Channel.Card as Media4KInputCard)?.Storage.USB.Size ?? 0;

        /// <summary>
        /// A size of zero counts as no storage; this gates ReplaceAllItemsOnInternal.
        /// </summary>
        public bool HasStorage => TotalSize != 0;

        public string ProviderName => Provider?.Name;

        public string Path
        {
            // The setter discards its value; the path always follows CurrentFolderItem.
            get { return CurrentFolderItem.Path; }
            set {  }
        }

        public FolderItem CurrentFolderItem
        {
            // Returns Provider.Root until a folder is set or after null is assigned, so reading it
            // needs Create to have run.
            get { return _currentFolderItem ?? Provider.Root; }
            set
            {
                _currentFolderItem = value;
                RaisePropertyChanged(() => CurrentFolderItem);
                // Path, IsRoot and IsRootEmpty derive from the current folder, so they are raised
                // along with it.
                RaisePropertyChanged(() => Path);
                RaisePropertyChanged(() => IsRoot);
                RaisePropertyChanged(() => IsRootEmpty);
            }
        }

        /// <summary>
        /// Compares paths, not references, so a separate FolderItem for the root path still counts
        /// as root.
        /// </summary>
        public bool IsRoot => CurrentFolderItem.Path == Provider.Root.Path;

        /// <summary>
        /// True for an empty drive after loading finishes, not for an empty subfolder or while a
        /// load is still running.
        /// </summary>
        public bool IsRootEmpty => Context.USBMediaState == USBMediaState.Loaded && IsRoot && Items.Count == 0;

        public bool IsLoading => Context.USBMediaState == USBMediaState.Loading;

        public ObservableCollection<IMediaBrowserItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public List<Type> DragSupportedItemTypes { get; } = new List<Type>();

        private IMediaBrowserItemViewModel _selectedItem;

        public IMediaBrowserItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value; RaisePropertyChanged(()=>SelectedItem);
                // Both can-execute flags depend only on the selection, so they are re-raised
                // whenever it changes.
                RaisePropertyChanged(() => CanExecuteCopyToClipboard);
                RaisePropertyChanged(() => CanExecuteCopyToInternal);
            }
        }

        private bool _isDragStarted;

        public bool IsDragStarted
        {
            get { return _isDragStarted; }
            set
            {
                // The message goes out only on an actual change and before the field updates,
                // while the property change is raised on every set.
                if (_isDragStarted != value)
                {
                    Messenger.Publish(new DragStartedChangedMessage(this, value));
                }
                _isDragStarted = value;
                RaisePropertyChanged(() => IsDragStarted);
            }
        }

        public MediaBrowserItemViewModelFactory Factory { get; } = new MediaBrowserItemViewModelFactory();

        public USBMediaContext Context { get; set; }

        public USBMediaProviderViewModel()
        {
            // Image and video item view models are the only types registered as draggable.
            DragSupportedItemTypes.Add(typeof(ImageMediaBrowserItemViewModel));
            DragSupportedItemTypes.Add(typeof(VideoMediaBrowserItemViewModel));
        }

        public void Create(USBContentProvider provider, PauseTokenSource listDirectoryPauser)
        {
            base.Create(provider);
            ListDirectoryPauser = listDirectoryPauser;
            // ProviderName is read after base.Create has set the provider, so the context receives
            // the provider's name.
            Context = ObjectCreator.Create<USBMediaContext>(new { viewModel = this, providerName = ProviderName });
            Context.PropertyChanged += Context_PropertyChanged;
            // These subscriptions last for the view model's lifetime and are removed in
            // OnDisposeManaged.
            _mediaStorageHotPlugArrivedMessageToken = Messenger.Subscribe<MediaStorageHotPlugArrivedMessage>(MediaStorageHotPlugArrived);
            _mediaStorageHotPlugRemovedMessageToken = Messenger.Subscribe<MediaStorageHotPlugRemovedMessage>(MediaStorageHotPlugRemoved);
        }

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, a change of USBMediaState updates IsLoading and IsRootEmpty through
            // this blanket refresh.
            this.RaiseAllPropertiesChanged();
        }

        protected override void OnDisposeManaged()
        {
            Context.PropertyChanged -= Context_PropertyChanged;
            Messenger.Unsubscribe<MediaStorageHotPlugArrivedMessage>(_mediaStorageHotPlugArrivedMessageToken);
            Messenger.Unsubscribe<MediaStorageHotPlugRemovedMessage>(_mediaStorageHotPlugRemovedMessageToken);
            base.OnDisposeManaged();
        }

        private MvxSubscriptionToken _mediaStorageHotPlugArrivedMessageToken;
        private MvxSubscriptionToken _mediaStorageHotPlugRemovedMessageToken;
        private MvxSubscriptionToken _navigateToFolderMessageToken;
        private MvxSubscriptionToken _mediaStorageHotPlugArrivedRefreshMessageToken;

        public override void OnNavigatingTo()
        {
            _navigateToFolderMessageToken = Messenger.Subscribe<NavigateToFolderMessage>(NavigateToFolderRequested);
            // This is a second subscription to the arrival message, separate from the one made in
            // Create. While the view is shown, an arrival both refreshes properties and returns to
            // the root.
            _mediaStorageHotPlugArrivedRefreshMessageToken = Messenger.Subscribe<MediaStorageHotPlugArrivedMessage>(MediaStorageHotPlugArrivedRefresh);
            // The load is fire-and-forget and starts from the current folder, or from the root if
            // none is set.
            Context.LoadItemsAsync(CurrentFolderItem).Forget();
            base.OnNavigatingTo();
        }

        public override void OnNavigatingFrom()
        {
            Messenger.Unsubscribe<NavigateToFolderMessage>(_navigateToFolderMessageToken);
            Messenger.Unsubscribe<MediaStorageHotPlugArrivedMessage>(_mediaStorageHotPlugArrivedRefreshMessageToken);
            // Stops a pending load so it does not keep filling Items after the view is left.
            Context.CancelAsync().Forget();
            base.OnNavigatingFrom();
        }
               
        private void NavigateToFolderRequested(NavigateToFolderMessage obj)
        {
            // Every instance receives navigation messages, so folders outside this provider's root
            // path are ignored.
            if (obj.Item.Path.StartsWith(Provider.Root.Path))
            {
                Context.LoadItemsAsync(obj.Item).Forget();
            }
        }

        /// <summary>
        /// Publishes rather than loading directly, so navigation only takes effect while
        /// NavigateToFolderRequested is subscribed.
        /// </summary>
        private void NavigateToFolder(FolderItem folder)
        {
            Messenger.Publish(new NavigateToFolderMessage(this, folder));
        }
        
        private void MediaStorageHotPlugArrived(MediaStorageHotPlugArrivedMessage obj)
        {
            // Hot-plug messages arrive for every card; only this provider's card is handled.
            if (obj.Card != Provider.Channel.Card)
            {
                return;
            }
            this.RaiseAllPropertiesChanged();
        }

        private void MediaStorageHotPlugRemoved(MediaStorageHotPlugRemovedMessage obj)
        {
            if (obj.Card != Provider.Channel.Card)
            {
                return;
            }
            this.RaiseAllPropertiesChanged();
            // After removal the browser returns to the root, but the load happens only if the view
            // is currently navigated to.
            NavigateToFolder(Provider.Root);
        }

        private void MediaStorageHotPlugArrivedRefresh(MediaStorageHotPlugArrivedMessage obj)
        {
            if (obj.Card != Provider.Channel.Card)
            {
                return;
            }
            NavigateToFolder(Provider.Root);
        }

        [MvxCommand("RefreshItems")]
        public void RefreshItems()
        {
            NavigateToFolder(CurrentFolderItem);
        }

        [MvxCommand("NavigateUp")]
        public void NavigateUp()
        {
            // At the root, where Parent is null, this reloads the root itself.
            FolderItem parent = CurrentFolderItem?.Parent ?? Provider.Root;
            NavigateToFolder(parent);
        }

        [MvxCommand("CopyToClipboard", "CanExecuteCopyToClipboard")]
        public void CopyToClipboard()
        {
            // The clipboard text is the CopyID line followed by the item's own text, so the
            // selected item must implement IClipboardItemCopyable.
            ClipboardService.SetText(ClipboardService.CopyID + "\n"  +(SelectedItem as IClipboardItemCopyable).CopyToClipboardText());
        }

        public bool CanExecuteCopyToClipboard => SelectedItem != null;

        [MvxCommand("CopyToInternal", "CanExecuteCopyToInternal")]
        public void CopyToInternal()
        {
            // A selected item that is not a FileSystemItem yields a null source, and the report
            // then contains only a space.
            var source = SelectedItem.Item as FileSystemItem;
            UsageReporting.ReportUsage("USBMediaProviderViewModel_CopyToInternal", source?.Name + " " + source?.Path);
            Messenger.Publish(new CopyToInternalMessage(this, source));
        }

        public bool CanExecuteCopyToInternal => SelectedItem != null;

        [MvxCommand("ReplaceAllItemsOnInternal", "CanExecuteReplaceAllItemsOnInternal")]
        public void ReplaceAllItemsOnInternal()
        {
            UsageReporting.ReportUsage("USBMediaProviderViewModel_ReplaceAllItemsOnInternal", "");
            // Passes the whole provider, not a selection, so the handler can replace everything on
            // internal storage from this USB source.
            Messenger.Publish(new ReplaceAllItemsOnInternalMessage(this, Provider));
        }

        public bool CanExecuteReplaceAllItemsOnInternal => HasStorage;
    }
}
