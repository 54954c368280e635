/*
 * Wraps an image file entry and supplies its file path as the clipboard text for both copy and
 * cut, so either action carries the same path.
 */
using ObsaLix.Core.Services;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class ImageMediaBrowserItemViewModel : FileMediaBrowserItemViewModel<ImageItem>
    {
        public override string CopyToClipboardText() => Item.Path;

        public override string CutToClipboardText() => Item.Path;
    }
}
