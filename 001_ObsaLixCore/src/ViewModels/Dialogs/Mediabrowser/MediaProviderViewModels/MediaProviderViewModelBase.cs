/*
 * Generic base for media provider view models that stores a typed content provider. Create must
 * run before Provider is read, because Provider stays null until then. NavigatingTo and
 * NavigatingFrom are the public entry points, and each forwards to a virtual hook that subclasses
 * override to start or stop work.
 */
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class MediaProviderViewModelBase<T> : BaseViewModel, IMediaProviderViewModel where T: ContentProviderBase
    {
        public T Provider { get; private set;  }
        /// <summary>
        /// Explicit implementation, so callers holding only the interface get the provider as
        /// ContentProviderBase without knowing T.
        /// </summary>
        ContentProviderBase IMediaProviderViewModel.Provider => Provider;

        public virtual void Create(T provider)
        {
            Provider = provider;
        }

        public void NavigatingFrom()
        {
            OnNavigatingFrom();
        }

        public virtual void OnNavigatingFrom()
        {
           
        }

        public void NavigatingTo()
        {
            OnNavigatingTo();
        }

        public virtual void OnNavigatingTo()
        {
            
        }
    }
}
