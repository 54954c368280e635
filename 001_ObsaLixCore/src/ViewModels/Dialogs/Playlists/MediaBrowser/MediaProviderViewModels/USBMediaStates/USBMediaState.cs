/*
 * Load states of the USB media view: idle, loading and loaded.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    public enum USBMediaState
    {
		Idle,
		Loading,
		Loaded
    }
}
