/*
 * Defines the idle player state, which allows starting playback and editing the queue and shows
 * "stopped" as its text.
 */
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public class PlayerIdleState : PlayerStateBase
    {
        public override PlayerState PlayerState { get; }

        /// <summary>
        /// Takes another state only to reach its context; nothing else from that state is kept.
        /// </summary>
        public PlayerIdleState(PlayerStateBase state) : this(state.PlayerContext)
        {
        }

        public PlayerIdleState(PlayerContext context) : base(context)
        {
            CanPlayAsync = true;
            CanChangeResolutionAsync = true;
            CanChangeRepeatAsync = true;
            CanRemoveSelectedItemsAsync = true;
            CanEditSelectedItemAsync = true;
            CanMoveItemsAsync = true;
            PlayingText = "stopped";
        }
    }
}
