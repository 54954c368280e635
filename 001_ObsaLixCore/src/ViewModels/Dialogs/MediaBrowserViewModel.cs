/*
 * Browses media for one input channel across four sources. Create stores the channel, and Start
 * builds a content provider per source and wraps each in a started provider view model. Selection
 * switches which provider is active and notifies both the old and the new one, while the last
 * selected playlists provider is kept separately for playlist checks. Leaving the page clears the
 * selection, disposes every provider and empties the list.
 */
using System.Linq;
using System.Collections.ObjectModel;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Services;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Helpers;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class MediaBrowserViewModel : BasePageViewModel {

        #region Private Fields

        ObservableCollection<IMediaProviderViewModel> _providersViewModels = new ObservableCollection<IMediaProviderViewModel>();
        IMediaProviderViewModel _selectedItem;
        IMediaProviderViewModel _selectedPlaylist;
        /// <summary>
        /// Guards the selection swap, so the NavigatingFrom and NavigatingTo callbacks of two
        /// concurrent selections cannot interleave.
        /// </summary>
        object _locker = new object();
        /// <summary>
        /// Shared by the directory listings of the USB and internal storage providers.
        /// </summary>
        PauseTokenSource _listDirectoryPauser = new PauseTokenSource();

        #endregion

        #region Public Properties

        public Media4KInputConnector Channel { get; private set; }

        public ObservableCollection<IMediaProviderViewModel> ProvidersViewModels {
            get { return _providersViewModels; }
            set {
                _providersViewModels = value;
                RaisePropertyChanged(() => ProvidersViewModels);
            }
        }

        public IMediaProviderViewModel SelectedItem {
            get {
                return _selectedItem;
            }
            set {
                lock (_locker) {
                    var previousItem = _selectedItem;
                    _selectedItem = value;
                    // Takes effect only for a playlists provider, so switching to another source
                    // leaves the previous playlists provider in SelectedPlaylist.
                    SelectedPlaylist = value;
                    previousItem?.NavigatingFrom();
                    value?.NavigatingTo();
                }
                // Raised outside the lock, so handlers reacting to the change do not run while the
                // lock is held.
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public IMediaProviderViewModel SelectedPlaylist {
            get {
                return _selectedPlaylist;
            }
            set {
                // Null and every other provider type are ignored here.
                if (value is PlaylistsMediaProviderViewModel) {
                    _selectedPlaylist = value;
                    RaisePropertyChanged(() => SelectedPlaylist);
                    RaisePropertyChanged(() => IsPlaylistSelected);
                }
            }
        }

        /// <summary>
        /// True only when a playlists provider has been selected and that provider has its own item
        /// selected.
        /// </summary>
        public bool IsPlaylistSelected { get { return SelectedPlaylist != null && (SelectedPlaylist as PlaylistsMediaProviderViewModel).SelectedItem != null; } }

        #endregion

        #region Construction and Finalisation

        public MediaBrowserViewModel() {
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Must be called before Start, which dereferences Channel and its configuration.
        /// </summary>
        public void Create(Media4KInputConnector channel) {
            Channel = channel;
        }

        public override void Start() {
            var usbContentProvider = ObjectCreator.Create<USBContentProvider>(new { DeviceManagerService.DeviceContext, Channel });
            var ipStreamContentProvider = ObjectCreator.Create<IPStreamContentProvider>(new { DeviceManagerService.DeviceContext, Channel, Encoder100Service, Channel.Configuration });
            var internalContentProvider = ObjectCreator.Create<InternalContentProvider>(new { DeviceManagerService.DeviceContext, Channel });
            var playlistsContentProvider = ObjectCreator.Create<PlaylistsContentProvider>(new { DeviceManagerService.DeviceContext, Channel, Channel.Configuration });
            // Insertion order decides the order of the list, so First() below selects the USB
            // provider.
            ProvidersViewModels.Add(ObjectCreator.CreateAndStart<USBMediaProviderViewModel>(new { ContentProvider = usbContentProvider, ListDirectoryPauser = _listDirectoryPauser }));
            ProvidersViewModels.Add(ObjectCreator.CreateAndStart<InternalStorageMediaProviderViewModel>(new { ContentProvider = internalContentProvider, ListDirectoryPauser = _listDirectoryPauser }));
            ProvidersViewModels.Add(ObjectCreator.CreateAndStart<IPStreamsMediaProviderViewModel>(new { ContentProvider = ipStreamContentProvider }));
            ProvidersViewModels.Add(ObjectCreator.CreateAndStart<PlaylistsMediaProviderViewModel>(new { ContentProvider = playlistsContentProvider }));
            SelectedItem = ProvidersViewModels.First();
        }

        protected override void OnNavigatingFrom() {
            // Clearing the selection first lets the active provider run NavigatingFrom before it
            // is disposed below.
            SelectedItem = null;
            SelectedPlaylist?.Dispose();
            SelectedPlaylist = null;
            foreach (var provider in ProvidersViewModels) {
                provider?.Dispose();
            }
            ProvidersViewModels?.Clear();
            base.OnNavigatingFrom();
        }

        #endregion


    }

}
