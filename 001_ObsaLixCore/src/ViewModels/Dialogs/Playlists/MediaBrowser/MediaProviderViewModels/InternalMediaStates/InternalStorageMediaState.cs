/*
 * Load states of the internal storage media view: idle, loading and loaded.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
	public enum InternalStorageMediaState
	{
		Idle,
		Loading,
		Loaded
	}
}
