/*
 * A media browser item view model: the wrapped item, its group (discovered or saved), and flags
 * for which copy, cut, rename and delete actions to show.
 */
using ObsaLix.Core.Model.Playlists.MediaBrowser;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
	public enum GroupNamesEnum
	{
		Discovered,
		Saved
	}

	public interface IMediaBrowserItemViewModel
    {
		MediaBrowserItem Item { get; }

		bool ShowCopyToInternal { get; set; }
		bool ShowCopyItemToClipboard { get; set; }
		bool ShowCutItemToClipboard { get; set; }
		bool ShowRenameItem { get; set; }
		bool ShowDeleteItem { get; set; }
		GroupNamesEnum Group { get; }
    }
}
