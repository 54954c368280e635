/*
 * Wraps a state machine for browsing internal storage. Callers go through this context, which
 * forwards load and cancel requests to the current state, while each state reads the owning view
 * model from the context. Create must run first, because it sets the view model and installs the
 * idle state.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
    public class InternalStorageMediaContext : ContextBase<InternalStorageMediaStateBase>
    {
        public InternalStorageMediaState InternalMediaState => State.InternalMediaState;
        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public InternalStorageMediaProviderViewModel ViewModel { get; private set; }

        public InternalStorageMediaContext()
        {

        }

        public void Create(InternalStorageMediaProviderViewModel viewmodel, string name)
        {
            Name = name;
            ViewModel = viewmodel;
            // Start at idle
            ChangeStateAsync(new InternalStorageMediaIdleState(this), "Create").Wait();
        }

        public Task LoadItemsAsync(FolderItem folder)
        {
            return State.LoadItemsAsync(folder);
        }

        public Task CancelAsync()
        {
            return State.CancelAsync();
        }

        public Task ResetAsync()
        {
            return ChangeStateAsync(new InternalStorageMediaIdleState(this), "ResetAsync");
        }
    }
}
