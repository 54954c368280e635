/*
 * An MvvmCross messenger message that carries one playlist item, with its sender, to subscribers
 * that edit it.
 */
using MvvmCross.Plugins.Messenger;

using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class PlaylistEditMessage : MvxMessage
    {
        /// <summary>
        /// Set by the constructor; only derived classes can reassign it.
        /// </summary>
        public PlaylistItem Item { get; protected set; }

        public PlaylistEditMessage(object sender, PlaylistItem item) : base(sender)
        {
            Item = item;
        }
    }
}
