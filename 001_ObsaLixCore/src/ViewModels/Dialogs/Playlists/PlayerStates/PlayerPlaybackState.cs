/*
 * Shared base for states with an active playback, putting a confirmation dialog in front of
 * destructive queue edits before handing them to the base state. Both overrides return early,
 * changing nothing, when the user declines.
 */
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.PlayerStates
{
    public abstract class PlayerPlaybackState : PlayerStateBase
    {
        public PlayerPlaybackState(PlayerContext context) : base(context)
        {
        }

        public override async Task ClearActiveQueueAsync()
        {
            var dialogResult = await PlayerContext.ViewModel.InteractionService.ShowMessageDialogAsync(LocalStrings.Playlist_ClearQueue_Warning_Header, LocalStrings.Playlist_ClearQueue_Warning, MessageDialogOptions.AffirmativeAndNegative,
                new DialogSettings
                {
                    AffirmativeButtonText = "Yes, clear queue",
                    NegativeButtonText = "No"
                });

            // Any answer other than the affirmative button, including a dismissed dialog, cancels
            // the clear.
            if (dialogResult != MessageDialogButtons.Affirmative)
                return;

            // Stopping is awaited first, so the base clear starts only after the player has
            // stopped.
            await PlayerContext.StopAsync();
            await base.ClearActiveQueueAsync();
        }

        public override async Task RemoveSelectedItemsAsync()
        {
            var vm = PlayerContext.ViewModel;

            // The dialog appears only when the current item is selected: with indices 2 and 5
            // selected and CurrentIndex 5 the user is asked, but with CurrentIndex 3 removal goes
            // ahead unprompted.
            if (vm.SelectedItems.OrderByDescending(a => a.Index).Any(i => i.Index == vm.ActiveQueue.CurrentIndex))
            {
                var dialogResult = await vm.InteractionService.ShowMessageDialogAsync(LocalStrings.Playlist_RemoveItem_Warning_Header, LocalStrings.Playlist_RemoveItem_Warning,
                    MessageDialogOptions.DestructiveAffirmativeAndNegative, new DialogSettings
                    {
                        AffirmativeButtonText = "Yes, remove item"
                    });

                if (dialogResult != MessageDialogButtons.Affirmative)
                    return;
            }

            await base.RemoveSelectedItemsAsync();
        }
    }
}
