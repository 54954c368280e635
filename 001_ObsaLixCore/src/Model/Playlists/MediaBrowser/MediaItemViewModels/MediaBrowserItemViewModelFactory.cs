/*
 * Chooses the view model type for a media browser item by testing the item's runtime type. It
 * creates the view model through ObjectCreator and hands the item over as a named value.
 */
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;
using System;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels
{
    public class MediaBrowserItemViewModelFactory
    {
        public ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.IMediaBrowserItemViewModel Create(MediaBrowserItem item)
        {
            // None of the tested types derives from another, so the order of these checks doesn't
            // change the result.
            if (item is FolderItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.FolderMediaBrowserItemViewModel>(new { item });
            }
            else if (item is VideoItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.VideoMediaBrowserItemViewModel>(new { item });
            }
            else if (item is ImageItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.ImageMediaBrowserItemViewModel>(new { item });
            }
            else if (item is UnknownFileSystemItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.UnknownMediaBrowserItemViewModel>(new { item });
            }
            else if (item is IPStreamItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.IPStreamMediaBrowserItemViewModel>(new { item });
            }
            else if (item is PlaylistItem)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.PlaylistMediaBrowserItemViewModel>(new { item });
            }
            else if (item is Encoder100Item)
            {
                return ObjectCreator.Create<ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels.Encoder100MediaBrowserItemViewModel>(new { item });
            }
            // Items of any other type end here with ArgumentException, including a plain FileItem,
            // FileSystemItem or MediaBrowserItem. A new browser item type needs its own branch
            // above.
            throw new ArgumentException(string.Format("Could not find ViewModel for {0}", item), "item");
        }
    }
}
