/*
 * Player state for disconnecting: it takes the PlayerContext of the state it replaces. Only
 * stopping stays enabled; play and both skips are turned off, and it shows the text
 * "disconnecting".
 */
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerDisconnectingState : PlayerStateBase
    {
        public override PlayerState PlayerState => PlayerState.Disconnecting;

        public PlayerDisconnectingState(PlayerStateBase state) : base(state.PlayerContext)
        {
            this.CanPlayAsync = false;
            this.CanStopAsync = true;
            this.CanSkipForwardsAsync = false;
            this.CanSkipBackwardsAsync = false;

            this.PlayingText = "disconnecting";
        }
    }
}
