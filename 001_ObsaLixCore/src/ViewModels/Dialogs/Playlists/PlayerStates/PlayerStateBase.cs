using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    /// <summary>
    /// Shared behaviour for player states. The Can* flags are set by derived states, and the
    /// commands act on the device channel of PlayerContext.ViewModel.
    /// </summary>
    public abstract class PlayerStateBase : StateBase
    {
        #region Private Fields
        private string m_playingtext = "stopped";
        #endregion

        #region Public Properties
        public string PlayingText
        {
            get { return m_playingtext; }
            protected set { m_playingtext = value; }
        }
        #endregion

        #region Public Properties
        public PlayerContext PlayerContext { get; protected set; }
        #endregion
        #region Capabilities
        /// <summary>
        /// If true, an active queue exists and can be played.
        /// Start playing the selected item of the activequeue, without clearing the activequeue.
        /// Just change the device state to playing.
        /// </summary>
        public bool CanPlayAsync { get; protected set; }

        /// <summary>
        /// Start playing the active queue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task PlayAsync()
        {
            // The device call runs first, so if it throws, the context never moves to playing.
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueuePlayAsync(PlayerContext.ViewModel.Channel);
            await PlayerContext.PlayingAsync();
        }

        /// <summary>
        /// If true, an active queue exists and can be stopped.
        /// Stop playing the activequeue without clearing it's content.
        /// Goto item number 1 in the active queue. If the active queue is empty, item number 1 doesn't exists.
        /// Still you are able to switch from the active queue view to any dialogs you like.
        /// So you can add more items to the active queue, while it is playing.
        /// Just change the device state to ready.
        /// </summary>
        public bool CanStopAsync { get; protected set; }

        /// <summary>
        /// Stop playing the active queue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task StopAsync()
        {
            // Unlike play and pause, the context changes state before the device is told to stop,
            // so the state changes even if the device call fails.
            await PlayerContext.StoppingAsync();
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueueStopAsync(PlayerContext.ViewModel.Channel);
        }

        /// <summary>
        /// If true, an active queue exists and can be set to pause.
        /// Pause playing the active queue without stopping.
        /// By doing so, you are able to resume playing of the active queue.
        /// Just change the device state to pausing.
        /// </summary>
        public bool CanPauseAsync { get; protected set; }

        /// <summary>
        /// Pause playing the active queue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task PauseAsync()
        {
            // The state changes to paused only after the device has accepted the pause.
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueuePauseAsync(PlayerContext.ViewModel.Channel);
            await PlayerContext.PausedAsync();
        }

        /// <summary>
        /// If true, an active queue exists, and can move the position forwards in it.
        /// </summary>
        public bool CanSkipForwardsAsync { get; protected set; }

        /// <summary>
        /// Move the position forwards in the active queue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task NextAsync()
        {
            // Change the properties or if these properties are synced, the viewmodel will update the device.
            var index = this.PlayerContext.ViewModel.ActiveQueue.CurrentIndex;
            // Indexes are 1-based: the last item sits at Items.Count. With 3 items and index 3,
            // Repeat wraps to 1, and any other mode stays at 3.
            var maxindex = this.PlayerContext.ViewModel.ActiveQueue.Items.Count;
            if (index < maxindex)
                index++;
            else
                if (this.PlayerContext.ViewModel.ActiveQueue.PlayMode == PlayMode.Repeat)
                index = 1;
            // The local index is set before the device is told to move, so the view shows the new
            // position even if the device call fails.
            this.PlayerContext.ViewModel.ActiveQueue.CurrentIndex = index;
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueueNextAsync(PlayerContext.ViewModel.Channel);
        }

        /// <summary>
        /// If true, an active queue exists, and can move the position backwards in it.
        /// </summary>
        public bool CanSkipBackwardsAsync { get; protected set; }

        /// <summary>
        /// Move the position backwards in the active queue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task PreviousAsync()
        {
            // Change the properties or if these properties are synced, the viewmodel will update the device.
            var index = this.PlayerContext.ViewModel.ActiveQueue.CurrentIndex;
            // With 3 items and index 1, Repeat wraps to 3, and any other mode stays at 1.
            var maxindex = this.PlayerContext.ViewModel.ActiveQueue.Items.Count;
            if (index > 1)
                index--;
            else
                if (this.PlayerContext.ViewModel.ActiveQueue.PlayMode == PlayMode.Repeat)
                index = maxindex;
            // As in NextAsync, the local index changes first and the device is told afterwards.
            this.PlayerContext.ViewModel.ActiveQueue.CurrentIndex = index;
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueuePreviousAsync(PlayerContext.ViewModel.Channel);
        }

        /// <summary>
        /// If true, change playarea resolution.
        /// </summary>
        public bool CanChangeResolutionAsync { get; protected set; }

        /// <summary>
        /// If true, change the repeat mode.
        /// </summary>
        public bool CanChangeRepeatAsync { get; protected set; }

        public bool CanInsertItemsAsync { get; protected set; } = true;

        /// <summary>
        /// If true, the activequeue can be cleared.
        /// </summary>
        public bool CanClearActiveQueueAsync { get; protected set; } = true;

        /// <summary>
        /// Clear the activequeue.
        /// </summary>
        /// <returns></returns>
        public virtual async Task ClearActiveQueueAsync()
        {
            // Tell the device to clear the activequeue.
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueueClearAsync(PlayerContext.ViewModel.Channel);

            // Reload the ActiveQueue.
            await this.PlayerContext.ViewModel.UpdateActiveQueueItems();
        }

        /// <summary>
        /// If true, one or more rows are selected and can be removed from the activequeue. 
        /// </summary>
        public bool CanRemoveSelectedItemsAsync { get; protected set; }

        /// <summary>
        /// Remove selected items from the active queue.
        /// Remove these largest to smallest index first, because after this the index changes to reflect the new state of the queue
        /// This way, we do not have to update the index on the viewmodel item after removing an item.
        /// </summary>
        /// <returns></returns>
        public virtual async Task RemoveSelectedItemsAsync()
        {
            var viewmodel = PlayerContext.ViewModel;
            // Removing the highest index first keeps the lower selected indexes valid. With items
            // 2 and 5 selected, 5 goes first, then 2 is still item 2.
            foreach (var item in viewmodel.SelectedItems.OrderByDescending(a => a.Index))
            {
                // Each removal is a separate device call followed by a full reload. A failure
                // partway leaves the earlier removals in place.
                await viewmodel.DeviceManagerService.ActiveQueueRemoveItemAtAsync(viewmodel.Channel, item.Index);

                // Reload the ActiveQueue.
                await viewmodel.UpdateActiveQueueItems();
            }
        }

        /// <summary>
        /// If true, when the selection is one, we can edit the item.
        /// </summary>
        public bool CanEditSelectedItemAsync { get; protected set; }

        /// <summary>
        /// The item is sent as passed in; nothing here checks that it belongs to the current
        /// selection.
        /// </summary>
        public virtual async Task EditSelectedItemAsync(Model.Playlists.IActiveQueueItem item)
        {
            await PlayerContext.ViewModel.DeviceManagerService.ActiveQueueEditItemAsync(PlayerContext.ViewModel.Channel, item);

            // Reload the ActiveQueue.
            await this.PlayerContext.ViewModel.UpdateActiveQueueItems();
        }

        /// <summary>
        /// If true, when an active queue exists and the selection is at least one, we can move items to another list.
        /// </summary>
        public bool CanMoveItemsAsync { get; protected set; }

        #endregion

        public override string ToString()
        {
            // Adds the context name so log output can tell apart states of different players.
            return base.ToString() + "(" + this.PlayerContext.Name + ")";
        }

        #region Constructors
        public PlayerStateBase(PlayerContext context)
        {
            this.PlayerContext = context;
        }
        #endregion

        #region Public Properties
        public virtual PlayerState PlayerState { get; }
        #endregion

    }
}
