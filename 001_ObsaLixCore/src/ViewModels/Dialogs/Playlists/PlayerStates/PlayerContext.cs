/*
 * Runs a player state machine for an active-queue view model. Each Can* property forwards to the
 * current state's flag, and each action runs on the current state only when that flag allows it.
 * Create must be called first to attach the view model and enter the idle state.
 * ForceStateChangeTo swaps states by enum value and mirrors the new value onto the queue's Status.
 * The past-tense methods, such as PlayingAsync, simply force the matching state.
 */
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists;
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    /// <summary>
    /// Represents the context for a Player state machine.
    /// </summary>
    public class PlayerContext : ContextBase<PlayerStateBase>
    {
        /// <summary>
        /// PlayingText and PlayerState reflect whichever state object is current, so they change
        /// only when ChangeStateAsync swaps that object.
        /// </summary>
        public string PlayingText => State.PlayingText;
        public PlayerState PlayerState => State.PlayerState;
        public ActiveQueueViewModel ViewModel { get; private set; }

        public PlayerContext() : base()
        {

        }

        /// <summary>
        /// Call this before any other member, since every Can* property and action reads State;
        /// Wait blocks until the idle state is entered, so it finishes synchronously.
        /// </summary>
        public void Create(ActiveQueueViewModel viewmodel, string name)
        {
            this.Name = name;
            this.ViewModel = viewmodel;
            ChangeStateAsync(new PlayerIdleState(this), nameof(Create)).Wait();
        }

        public async Task ForceStateChangeTo(PlayerState state)
        {
            // Asking for the state already current does nothing: no state object is built and
            // Status is not written.
            if (state != PlayerState)
            {
                // The cast converts by underlying numeric value, so PlayerState and PlayerStatus
                // members must keep matching values; Status is written before the swap, so it
                // already shows the new value while the change runs.
                ViewModel.ActiveQueue.Status = (PlayerStatus)state;

                // An enum value not listed below leaves Status updated but the state object
                // unchanged.
                switch (state)
                {
                    case PlayerState.Playing:
                        // Each new state is built from the current one, which only hands over this
                        // context; none of the old state's flags or text carry across.
                        await ChangeStateAsync(new PlayerPlayingState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Paused:
                        await ChangeStateAsync(new PlayerPausedState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Connecting:
                        await ChangeStateAsync(new PlayerConnectingState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Configured:
                        await ChangeStateAsync(new PlayerConfiguredState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Disconnecting:
                        await ChangeStateAsync(new PlayerDisconnectingState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Retrying:
                        await ChangeStateAsync(new PlayerRetryingState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Stopping:
                        await ChangeStateAsync(new PlayerStoppingState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;

                    case PlayerState.Idle:
                        await ChangeStateAsync(new PlayerIdleState(this.State),
                            nameof(ForceStateChangeTo)).ConfigureAwait(false);
                        break;
                }
            }
        }

        #region Life-cycle Player actions

        public bool CanPlayAsync => State.CanPlayAsync;

        public async Task PlayAsync()
        {
            // When the current state forbids the action, the call returns a completed task without
            // doing anything or throwing.
            if (CanPlayAsync)
                await State.PlayAsync().ConfigureAwait(false);
        }

        public Task PlayingAsync()
        {
            // Unlike PlayAsync, this skips the CanPlayAsync check and forces Playing
            // unconditionally.
            return ForceStateChangeTo(PlayerState.Playing);
        }

        public bool CanStopAsync => State.CanStopAsync;

        public async Task StopAsync()
        {
            if (CanStopAsync)
                await State.StopAsync().ConfigureAwait(false);
        }

        public Task StoppingAsync()
        {
            return ForceStateChangeTo(PlayerState.Stopping);
        }

        public bool CanPauseAsync
        {
            get
            {
                if (State.CanPauseAsync)
                {
                    // A missing item or a null CanPause both count as pausable, and only an
                    // explicit false blocks; e.g. the state allows pause and CurrentItem is null
                    // gives true, while CanPause false gives false. This reads through
                    // ViewModel.Channel.ActiveQueue, not the ViewModel.ActiveQueue whose Status
                    // ForceStateChangeTo sets.
                    return (ViewModel?.Channel?.ActiveQueue?.CurrentItem?.CanPause == null) ||
                        (ViewModel?.Channel?.ActiveQueue?.CurrentItem?.CanPause == true);
                }                    
                else
                    return false;
            }
        }

        public async Task PauseAsync()
        {
            if (CanPauseAsync)
                await State.PauseAsync().ConfigureAwait(false);
        }

        public Task PausedAsync()
        {
            return ForceStateChangeTo(PlayerState.Paused);
        }

        #endregion

        #region Integrated Player actions

        public bool CanSkipForwardsAsync => State.CanSkipForwardsAsync;

        public async Task NextAsync()
        {
            if (CanSkipForwardsAsync)
                await State.NextAsync().ConfigureAwait(false);
        }

        public bool CanSkipBackwardsAsync => State.CanSkipBackwardsAsync;

        public async Task PreviousAsync()
        {
            if (CanSkipBackwardsAsync)
                await State.PreviousAsync().ConfigureAwait(false);
        }

        #endregion

        #region UI Actions

        public bool CanClearActiveQueueAsync => State.CanClearActiveQueueAsync;

        public async Task ClearActiveQueueAsync()
        {
            if (CanClearActiveQueueAsync)
                await State.ClearActiveQueueAsync().ConfigureAwait(false);
        }
        /// <summary>
        /// Change-resolution, change-repeat, move and insert have only flags here; no method in
        /// this class guards an action on them.
        /// </summary>
        public bool CanChangeResolutionAsync => State.CanChangeResolutionAsync;

        public bool CanChangeRepeatAsync => State.CanChangeRepeatAsync;

        public bool CanRemoveSelectedItemsAsync => State.CanRemoveSelectedItemsAsync;

        public async Task RemoveSelectedItemsAsync()
        {
            if (CanRemoveSelectedItemsAsync)
                await State.RemoveSelectedItemsAsync().ConfigureAwait(false);
        }

        public bool CanEditSelectedItemAsync => State.CanEditSelectedItemAsync;

        /// <summary>
        /// The flag check ignores item, so whatever is passed, null included, reaches the state
        /// unchanged.
        /// </summary>
        public async Task EditSelectedItemAsync(IActiveQueueItem item)
        {
            if (CanEditSelectedItemAsync)
                await State.EditSelectedItemAsync(item).ConfigureAwait(false);
        }

        public bool CanMoveItemsAsync => State.CanMoveItemsAsync;

        public bool CanInsertItemsAsync => State.CanInsertItemsAsync;

        #endregion
    }
}
