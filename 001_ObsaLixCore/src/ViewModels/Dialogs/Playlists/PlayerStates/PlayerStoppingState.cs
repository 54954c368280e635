/*
 * Defines the stopping state, which blocks play, stop and both skip actions and shows "stopping"
 * as its text.
 */
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerStoppingState : PlayerStateBase
    {
        public PlayerStoppingState(PlayerStateBase state) : this (state.PlayerContext)
        {
        }

        public override PlayerState PlayerState { get; } =
            PlayerState.Stopping;

        public PlayerStoppingState(PlayerContext context) : base(context)
        {
            // With these cleared, PlayerContext ignores play, stop and skip calls until another
            // state is forced in.
            CanPlayAsync = false;
            CanStopAsync = false;
            CanSkipForwardsAsync = false;
            CanSkipBackwardsAsync = false;
            PlayingText = "stopping";
        }
    }
}
