/*
 * Configured player state, built by reusing another state's context: play, stop and repeat changes
 * are enabled, skipping in either direction is disabled, and the status text reads finished.
 */
using ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerConfiguredState : PlayerStateBase
    {
        public override PlayerState PlayerState { get; } = PlayerState.Configured;

        public PlayerConfiguredState(PlayerStateBase state)
            : base(state.PlayerContext)
        {
            CanPlayAsync = true;
            CanStopAsync = true;
            CanSkipForwardsAsync = false;
            CanSkipBackwardsAsync = false;
            CanChangeRepeatAsync = true;
            PlayingText = "finished";
        }
    }
}
