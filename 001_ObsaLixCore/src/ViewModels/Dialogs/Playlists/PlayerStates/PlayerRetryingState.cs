/*
 * Retrying playback state, built from another state's context: play is disabled, stop and skipping
 * in both directions are enabled, and the status text reads retrying.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerRetryingState : PlayerPlaybackState
    {
        public override PlayerState PlayerState { get; } = PlayerState.Retrying;

        public PlayerRetryingState(PlayerStateBase state)
            : base(state.PlayerContext)
        {
            CanPlayAsync = false;
            CanStopAsync = true;
            CanSkipForwardsAsync = true;
            CanSkipBackwardsAsync = true;
            PlayingText = "retrying";
        }
    }
}
