/*
 * Player state for connecting: it is built from the previous state and passes that state's
 * PlayerContext to the base. It allows stopping and both skips but not playing, and shows the text
 * "connecting".
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerConnectingState : PlayerStateBase
    {
        public override PlayerState PlayerState => PlayerState.Connecting;

        public PlayerConnectingState(PlayerStateBase state) : base(state.PlayerContext)
        {
            this.CanPlayAsync = false;
            this.CanStopAsync = true;
            this.CanSkipForwardsAsync = true;
            this.CanSkipBackwardsAsync = true;

            this.PlayingText = "connecting";
        }
    }
}
