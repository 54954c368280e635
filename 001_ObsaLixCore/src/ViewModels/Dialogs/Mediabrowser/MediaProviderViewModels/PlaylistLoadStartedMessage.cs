/*
 * An MvvmCross messenger message announcing that a playlist load has begun, with a playback flag.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class PlaylistLoadStartedMessage : MvxMessage
    {
        public bool StartPlayback { get; set; }

        /// <summary>
        /// When the flag is omitted, StartPlayback is false.
        /// </summary>
        public PlaylistLoadStartedMessage(object sender, bool startPlayback = false) : base(sender)
        {
            StartPlayback = startPlayback;
        }
    }
}
