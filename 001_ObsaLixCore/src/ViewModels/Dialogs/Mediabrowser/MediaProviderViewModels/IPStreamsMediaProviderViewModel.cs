/*
 * Shows saved IP streams and discovered encoders in one observable list, filled from an
 * IPStreamContentProvider and wrapped into item view models by the factory. OnNavigatingTo
 * subscribes to remove, edit and discovery messages, hooks collection changes and starts an async
 * load; OnNavigatingFrom undoes all of that and cancels the load, so the two calls must be paired.
 * Commands open dialogs to add a stream or find an encoder by address. The number of saved streams
 * is capped at Items_Total. While the view is shown, every change to Items re-raises all
 * properties so that counts and empty flags stay current.
 */
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using System.Collections.Async;
using ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using MvvmCross.Plugins.Messenger;
using System.Threading;
using System;
using MvvmCross.Platform;
using System.Text;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class IPStreamsMediaProviderViewModel : MediaProviderViewModelBase<IPStreamContentProvider>
    {
        private ObservableCollection<IMediaBrowserItemViewModel> _items = new ObservableCollection<IMediaBrowserItemViewModel>();
        bool _loading;
        IMediaBrowserItemViewModel _selectedItem;
        /// <summary>
        /// The constructor fills this with two item view model types that are marked as
        /// drag-supported.
        /// </summary>
        public List<Type> DragSupportedItemTypes { get; } = new List<Type>();
        public MediaBrowserItemViewModelFactory Factory { get; } = new MediaBrowserItemViewModelFactory();

        public string ProviderName
        {
            get { return Provider?.Name; }
        }

        /// <summary>
        /// These count properties scan Items on every read and cache nothing, so the view sees new
        /// values only when a property change is raised.
        /// </summary>
        public bool IsRootEmpty
        {
            get { return Items.Count(i => i.Group == GroupNamesEnum.Saved) == 0; }
        }

        public bool IsDiscoveredItemsEmpty
        {
            get { return Items.Count(i => i.Group == GroupNamesEnum.Discovered) == 0; }
        }

        /// <summary>
        /// Items_Total is fixed at 20, so with 20 saved streams this is true and
        /// CanExecuteAddIPStream turns false.
        /// </summary>
        public bool IsFull
        {
            get { return SavedItems_Count >= Items_Total; }
        }

        public bool IsLoading
        {
            get { return _loading; }
            set { _loading = value; RaisePropertyChanged(() => IsLoading); }
        }

        public int SavedItems_Count
        {
            get { return Items.Count(i => i.Group == GroupNamesEnum.Saved); }
        }

        public int Items_Total
        {
            get { return 20; }
        }

        /// <summary>
        /// With 15 saved streams this gives 20 - 15 = 5.
        /// </summary>
        public int Items_Available
        {
            get { return Items_Total - SavedItems_Count; }
        }

        public ObservableCollection<IMediaBrowserItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public IMediaBrowserItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value;  RaisePropertyChanged(() => SelectedItem);  }
        }

        bool _isDragStarted;
        public bool IsDragStarted
        {
            get { return _isDragStarted; }
            set {
                // The message is published only on a real change, so setting the same value twice
                // does not broadcast again. The property change is still raised every time.
                if (_isDragStarted != value)
                    Messenger.Publish(new DragStartedChangedMessage(this, value));
                _isDragStarted = value;
                RaisePropertyChanged(() => IsDragStarted);
            }
        }

        public IPStreamsMediaProviderViewModel()
        {
            DragSupportedItemTypes.Add(typeof(IPStreamMediaBrowserItemViewModel));
            DragSupportedItemTypes.Add(typeof(Encoder100MediaBrowserItemViewModel));
        }

        /// <summary>
        /// Raising all properties refreshes the count-derived values, such as IsFull,
        /// SavedItems_Count and CanExecuteAddIPStream, after each add, remove or clear.
        /// </summary>
        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaiseAllPropertiesChanged();
        }

        public override void Create(IPStreamContentProvider provider)
        {
            base.Create(provider);

        }

        MvxSubscriptionToken _IPStreamRemoveMessageToken;
        MvxSubscriptionToken _IPStreamEditMessageToken;
        MvxSubscriptionToken _Encoder100RemoveMessageToken;
        MvxSubscriptionToken _Encoder100DiscoveredMessageToken;

        /// <summary>
        /// The tokens are stored so that OnNavigatingFrom can unsubscribe exactly these handlers.
        /// </summary>
        public override void OnNavigatingTo()
        {
            _IPStreamRemoveMessageToken = Messenger.Subscribe<IPStreamRemoveMessage>(IPStreamRemoveRequestedAsync);
            _Encoder100RemoveMessageToken = Messenger.Subscribe<Encoder100RemovedMessage>(Encoder100RemoveRequestedAsync);
            _Encoder100DiscoveredMessageToken = Messenger.Subscribe<Encoder100DiscoveredMessage>(Encoder100DicoveredRequestedAsync);
            _IPStreamEditMessageToken = Messenger.Subscribe<IPStreamEditMessage>(IPStreamEditRequestedAsync);
            // The handler is hooked before LoadItems so that each item the load adds refreshes the
            // derived properties.
            Items.CollectionChanged += Items_CollectionChanged;
            LoadItems();
            base.OnNavigatingTo();
        }

       


        public override void OnNavigatingFrom()
        {
            Items.CollectionChanged -= Items_CollectionChanged;
            Messenger.Unsubscribe<IPStreamRemoveMessage>(_IPStreamRemoveMessageToken);
            Messenger.Unsubscribe<IPStreamEditMessage>(_IPStreamEditMessageToken);
            Messenger.Unsubscribe<Encoder100RemovedMessage>(_Encoder100RemoveMessageToken);
            Messenger.Unsubscribe<Encoder100DiscoveredMessage>(_Encoder100DiscoveredMessageToken);
            // Cancelling stops a running load so that it adds no more items after the view is
            // left.
            _cts?.Cancel();
            base.OnNavigatingFrom();
        }

        CancellationTokenSource _cts;
        /// <summary>
        /// Each call cancels the previous load and installs a new source. The local cts lets the
        /// finally block tell whether this load is still the current one. For example, load A is
        /// running and load B starts, which cancels A. When A finishes, cts differs from _cts, so A
        /// leaves _cts and IsLoading alone for B.
        /// </summary>
        public async void LoadItems()
        {
            _cts?.Cancel(true);
            var cts = _cts = new CancellationTokenSource();
            IsLoading = true;
            try
            {
                // Clear raises a collection change, which refreshes all properties before the
                // items arrive.
                Items.Clear();


                // Saved streams are added first and discovered encoders after them. If the token
                // is cancelled, the OperationCanceledException that results is swallowed by the
                // empty catch.
                await Provider.GetStoredIPStreams().ForEachAsync(item =>
                    Items.Add(Factory.Create(item)),
                    cts.Token);


                await Provider.GetDiscoveredEncoder100s().ForEachAsync(item =>
                    Items.Add(Factory.Create(item)),
                    cts.Token);



            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Only the current load clears the source and resets IsLoading.
                if (cts == _cts)
                {
                    _cts = null;
                    IsLoading = false;
                }
            }
        }

        private bool _canRefresh = true;
        public bool CanRefreshDiscoveredEncoders
        {
            get
            { return _canRefresh;  }
            // Setting either flag also re-raises IsDiscoveredItemsEmpty.
            set
            { _canRefresh = value; RaisePropertyChanged(() => CanRefreshDiscoveredEncoders);
                RaisePropertyChanged(() => IsDiscoveredItemsEmpty);
            }
        }
        private bool _canFind = true;
        public bool CanFindEncoder100
        {
            get
            { return _canFind; }
            set
            {
                _canFind = value; RaisePropertyChanged(() => CanFindEncoder100);
                RaisePropertyChanged(() => IsDiscoveredItemsEmpty);
            }
        }



        public bool CanExecuteAddIPStream
        {
            get { return   !IsFull; }
        }



        /// <summary>
        /// The command's availability follows CanExecuteAddIPStream, which is the negation of
        /// IsFull.
        /// </summary>
        [MvxCommand("AddIPStream", "CanExecuteAddIPStream")]
        public async Task AddIPStream()
        {
            try
            {
                // IsEdit = false opens the shared add/edit dialog in add mode.
                var vm = ObjectCreator.CreateAndStart<AddEditIPStreamDialogViewModel>(new
                {
                    IsEdit = false
                });

                await InteractionService.ShowDialogAsync<AddEditIPStreamDialogButtons>(vm);

                // Any result other than Accepted leaves both the provider and Items untouched.
                if (vm.Result != AddEditIPStreamDialogButtons.Accepted)
                {
                    return;
                }
                var factory = Factory;

                var newItem = factory.Create(await Provider.AddNewStoredIPStreamAsync(vm.Name, vm.URL));
                // The 1-based Number is used as the index, so Number 3 inserts at index 2. An
                // index past Items.Count, or an item that is not an IPStreamItem, throws and ends
                // in the catch below.
                Items.Insert(((newItem.Item as IPStreamItem).Number -1), newItem);
                SelectedItem = newItem;

            }
            catch (Exception e)
            {
                // Failures are only logged under the "IPS" tag. The dialog result is lost and
                // Items is unchanged.
                Mvx.TaggedError("IPS", $" {this}.AddIPStream: {e.Message}");
            }
        }


      
        [MvxCommand("RefreshDiscoveredEncoders", "CanRefreshDiscoveredEncoders")]
        public async Task RefreshDiscoveredEncoders()
        {
            try
            {
                // Both flags are cleared so that neither encoder command can start while this one
                // runs. The finally block sets them back even on error.
                CanFindEncoder100 = false;
                CanRefreshDiscoveredEncoders = false;
                await Encoder100Service.RefreshMonitorService();
                // Both commands stay disabled for a fixed 2 seconds after the refresh returns.
                await Task.Delay(2000);
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.Refresh: {e.Message}");
            }
            finally
            {
                CanFindEncoder100 = true;
                CanRefreshDiscoveredEncoders = true;
                // The full refresh updates IsDiscoveredItemsEmpty and the other derived values
                // after discovery.
                RaiseAllPropertiesChanged();

            }

        }

        [MvxCommand("FindEncoder100", "CanFindEncoder100")]
        public async Task FindEncoder100()
        {
            try
            {
                CanFindEncoder100 = false;
                CanRefreshDiscoveredEncoders = false;

                var vm = ObjectCreator.CreateAndStart<FindEncoder100DialogViewModel>(null);

                await InteractionService.ShowDialogAsync<FindEncoder100DialogButtons>(vm);

                if (vm.Result == FindEncoder100DialogButtons.Accepted)
                {
                    // The boolean result is not used, and Items is not changed here.
                    var result = await AddEncoder100ByIpAddress(vm.IPAddress);

                }
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.Find: {e.Message}");
            }
            finally
            {
                CanFindEncoder100 = true;
                CanRefreshDiscoveredEncoders = true;
                RaiseAllPropertiesChanged();

            }

        }

        /// <summary>
        /// This is an async void message handler, but UpdateItemAsync catches its own exceptions.
        /// </summary>
        async void IPStreamEditRequestedAsync(IPStreamEditMessage obj)
        {
            await UpdateItemAsync(obj.Item);
        }

        /// <summary>
        /// Only the stored stream in the provider is updated. The view model in Items is left as it
        /// is.
        /// </summary>
        public async Task UpdateItemAsync(IPStreamItem item)
        {
            try
            {
                await Provider.UpdateStoredIPStreamAsync(item);
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.UpdateItem: {item.Name} {item.URL} {e.Message}");
            }
        }

        async void IPStreamRemoveRequestedAsync(IPStreamRemoveMessage obj)
        {
            await RemoveIPStreamItemAsync(obj.Item);
        }

        public async Task RemoveIPStreamItemAsync(IPStreamItem item)
        {
            try
            {
                // The provider removal runs first, so if it throws, the list entry is kept.
                await Provider.RemoveStoredIPStreamAsync(item);
                // The match compares the inner Item values, not the IPStreamItem references. If
                // nothing matches, Remove(null) returns false and the list does not change.
                var ipstreamItem = Items.FirstOrDefault(i => i.Item is IPStreamItem && (i.Item as IPStreamItem).Item == item.Item);
                Items.Remove(ipstreamItem);
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.RemoveIPStreamItem: {item.Name} {item.URL} {e.Message}");
            }

        }

        public async Task RemoveAllIPStreamItems()
        {
            try
            {
                // If the provider call throws, Items keeps every stream.
                await Provider.RemoveAllStoredIPStreamsAsync();
                // The matches are copied into a list first, because removing from Items while
                // enumerating it would throw.
                var ipstreamItems = new List<IMediaBrowserItemViewModel>(Items.Where(i => i.Item is IPStreamItem));
                foreach (var i in ipstreamItems)
                    Items.Remove(i);
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.RemoveAllIPStreamItems: {e.Message}");
            }
        }

        /// <summary>
        /// This only returns the service's lookup result and adds nothing to Items itself.
        /// </summary>
        public async Task<bool> AddEncoder100ByIpAddress(string ipAddress)
        {
            return await Encoder100Service.FindByIpAddress(ipAddress);
        }

        void Encoder100RemoveRequestedAsync(Encoder100RemovedMessage obj)
        {
            RemoveEncoder100Item(obj.Item);
        }
        public void RemoveEncoder100Item(Encoder100 item)
        {
            try
            {
                // Only the list entry whose Encoder equals the removed encoder is dropped. The
                // provider is not called.
                var encoder100Item = Items.FirstOrDefault(i => i.Item is Encoder100Item && (i.Item as Encoder100Item).Encoder == item);
                Items.Remove(encoder100Item);
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.RemoveEncoder100Item: {item.Name} {item.URL} {e.Message}");
            }
        }

        void Encoder100DicoveredRequestedAsync(Encoder100DiscoveredMessage obj)
        {
            // The provider registers the discovered encoder, and the wrapped result is appended at
            // the end of the list, after any items already there.
            Items.Add(Factory.Create(Provider.AddNewDisoveredEncoder100(obj.Item)));
        }

    }
}
