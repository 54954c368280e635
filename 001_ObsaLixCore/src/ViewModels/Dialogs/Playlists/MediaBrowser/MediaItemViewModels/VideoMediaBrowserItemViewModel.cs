/*
 * Wraps a video file entry and supplies its file path as the clipboard text for both copy and cut.
 */
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class VideoMediaBrowserItemViewModel : FileMediaBrowserItemViewModel<VideoItem>
    {
        public override string CopyToClipboardText() => Item.Path;

        public override string CutToClipboardText() => Item.Path;
    }
}
