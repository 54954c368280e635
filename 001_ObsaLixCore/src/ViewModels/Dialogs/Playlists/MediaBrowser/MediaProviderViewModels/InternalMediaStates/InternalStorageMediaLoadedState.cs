/*
 * End state after a folder listing finishes. It reports Loaded and keeps the base behaviour: a new
 * load starts a loading state, and cancel does nothing.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
    public class InternalStorageMediaLoadedState : InternalStorageMediaStateBase
    {
        public override InternalStorageMediaState InternalMediaState { get; } = InternalStorageMediaState.Loaded;


        public InternalStorageMediaLoadedState(InternalStorageMediaStateBase state) : base(state.InternalMediaContext)
        {
        }
    }
}
