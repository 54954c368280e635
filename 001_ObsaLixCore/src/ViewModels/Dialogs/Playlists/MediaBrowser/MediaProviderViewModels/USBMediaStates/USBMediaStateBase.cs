/*
 * Common base of the USB states. It stores the context and by default lets any state start a new
 * load or cancel, each by installing a fresh loading or idle state through the context.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    public abstract class USBMediaStateBase : StateBase
    {
        public USBMediaStateBase(USBMediaContext context)
        {
            USBMediaContext = context;
        }
        public virtual USBMediaState USBMediaState { get; }

        public USBMediaContext USBMediaContext { get; protected set; }

        public virtual Task LoadItemsAsync(FolderItem folder)
        {
            return USBMediaContext.ChangeStateAsync(new USBMediaLoadingState(this, folder), "LoadItemsAsync");
        }

        public virtual Task CancelAsync()
        {
            return USBMediaContext.ChangeStateAsync(new USBMediaIdleState(this), "CancelAsync");
        }
    }
}
