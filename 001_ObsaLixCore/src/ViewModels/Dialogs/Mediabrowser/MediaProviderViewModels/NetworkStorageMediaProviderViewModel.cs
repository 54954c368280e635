/*
 * A network storage media provider view model over ContentProviderBase that exposes a fixed
 * display name; its parameterless constructor and Create method have empty bodies.
 */
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class NetworkStorageMediaProviderViewModel : MediaProviderViewModelBase<ContentProviderBase>
    {
        public string ProviderName { get { return "Network Storage"; } }

        public NetworkStorageMediaProviderViewModel() { }

        public void Create()
        {

        }
    }
}
