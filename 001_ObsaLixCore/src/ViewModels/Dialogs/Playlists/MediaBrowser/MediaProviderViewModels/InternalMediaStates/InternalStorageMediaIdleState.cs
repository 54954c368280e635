/*
 * Idle state for internal storage browsing. It does no work of its own and only answers a load
 * request by switching the context to a loading state for that folder.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
    public class InternalStorageMediaIdleState : InternalStorageMediaStateBase
    {
        public override InternalStorageMediaState InternalMediaState { get; }

        /// <summary>
        /// Lets another state hand over its context when the machine moves into idle.
        /// </summary>
        public InternalStorageMediaIdleState(InternalStorageMediaStateBase state) : base(state.InternalMediaContext)
        {
        }

        public InternalStorageMediaIdleState(InternalStorageMediaContext context) : base(context)
        {
        }

        public override Task LoadItemsAsync(FolderItem folder)
        {
            return InternalMediaContext.ChangeStateAsync(new InternalStorageMediaLoadingState(this, folder), "LoadItemsAsync");
        }
    }
}
