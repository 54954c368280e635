/*
 * An MvvmCross messenger message that bundles the save-queue-as-playlist dialog view model, the
 * active queue and a flag for creating a new playlist into one payload.
 */
using MvvmCross.Plugins.Messenger;

using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class PlaylistPlayqueueSaveMessage : MvxMessage
    {
        public SaveQueueAsPlaylistDialogViewModel Details { get; protected set; }

        public ActiveQueue ActiveQueue { get; protected set; }

        /// <summary>
        /// Unlike Details and ActiveQueue, this flag has a public setter, so any holder can change
        /// it after construction.
        /// </summary>
        public bool CreateNewPlaylist { get; set; }

        public PlaylistPlayqueueSaveMessage(object sender,
            SaveQueueAsPlaylistDialogViewModel details,
            ActiveQueue activeQueue,
            bool createNewPlaylist) : base(sender)
        {
            Details = details;

            ActiveQueue = activeQueue;

            CreateNewPlaylist = createNewPlaylist;
        }
    }
}
