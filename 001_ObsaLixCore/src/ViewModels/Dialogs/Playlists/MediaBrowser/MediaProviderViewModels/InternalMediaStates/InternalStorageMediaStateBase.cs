/*
 * Common base of the internal-storage states. It stores the context and gives the default
 * behaviour: loading always moves to a new loading state, and cancel does nothing.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
    public abstract class InternalStorageMediaStateBase : StateBase
    {

        public InternalStorageMediaStateBase(InternalStorageMediaContext context)
        {
            InternalMediaContext = context;
        }
        /// <summary>
        /// Subclasses override this to report which state they represent.
        /// </summary>
        public virtual InternalStorageMediaState InternalMediaState { get; }

        public InternalStorageMediaContext InternalMediaContext { get; protected set; }

        public virtual async Task LoadItemsAsync(FolderItem folder)
        {
            await InternalMediaContext.ChangeStateAsync(new InternalStorageMediaLoadingState(this, folder), "LoadItemsAsync");
        }

        public virtual async Task CancelAsync()
        {

        }
    }
}
