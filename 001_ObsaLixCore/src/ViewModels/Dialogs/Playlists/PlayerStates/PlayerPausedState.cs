/*
 * Paused playback state, built from another state's context: play and stop are enabled, clearing
 * the queue and inserting items are disabled, and the status text reads paused.
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerPausedState : PlayerPlaybackState
    {
        public override PlayerState PlayerState { get; } = PlayerState.Paused;

        public PlayerPausedState(PlayerStateBase state)
            : base(state.PlayerContext)
        {
            CanPlayAsync = true;
            CanStopAsync = true;
            CanClearActiveQueueAsync = false;
            CanInsertItemsAsync = false;
            PlayingText = "paused";
        }
    }
}
