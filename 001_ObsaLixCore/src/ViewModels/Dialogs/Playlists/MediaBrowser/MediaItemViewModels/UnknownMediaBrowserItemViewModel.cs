/*
 * Wraps a file system item of unrecognized type in the base item view model, adding no commands or
 * overrides of its own.
 */
using ObsaLix.Core.Services;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class UnknownMediaBrowserItemViewModel : MediaBrowserItemViewModelBase<UnknownFileSystemItem>
    {
    }
}
