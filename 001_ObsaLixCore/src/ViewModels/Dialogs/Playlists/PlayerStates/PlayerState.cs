/*
 * Eight states a playlist player can be in, including connecting, playing, paused, retrying and
 * stopping.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
	public enum PlayerState
	{
		Idle,
		Playing,
		Paused,
		Connecting,
		Configured,
		Disconnecting,
		Retrying,
		Stopping
	}
}
