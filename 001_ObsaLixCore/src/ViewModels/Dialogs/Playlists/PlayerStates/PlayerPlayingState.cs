/*
 * Playing state, built from another state's context: play is disabled, while pause, stop, skipping
 * both ways, and removing, moving or editing selected items are enabled, and the status text reads
 * playing.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerPlayingState : PlayerPlaybackState
    {
        public override PlayerState PlayerState { get; } = PlayerState.Playing;

        public PlayerPlayingState(PlayerStateBase state)
            : base(state.PlayerContext)
        {
            CanPlayAsync = false;
            CanPauseAsync = true;
            CanStopAsync = true;
            CanSkipForwardsAsync = true;
            CanSkipBackwardsAsync = true;
            CanRemoveSelectedItemsAsync = true;
            CanMoveItemsAsync = true;
            CanEditSelectedItemAsync = true;
            PlayingText = "playing";
        }
    }
}
