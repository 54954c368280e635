/*
 * Wraps one Playlist for display and editing in the playlist dialog and keeps the device in step
 * with it. Create must run first, because it stores the playlist that every property reads and
 * subscribes to property-changed messages on the main thread. A message whose sender is that same
 * playlist instance refreshes the device context's playlists and then saves the playlist, unless a
 * removal is in progress. Removal asks the user to confirm first, and disposing the view model
 * unsubscribes from the messages.
 */
using System;
using System.Collections.Async;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Resources;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.MVVM;
using MvvmCross.Core.ViewModels;
namespace ObsaLix.Core.ViewModels.Dialogs.Playlists
{
    public class PlaylistViewModel : BaseViewModel
    {
        private MvxSubscriptionToken _propertyChangedMessageToken;
        public Playlist Playlist { get; set; }

        public void Create(Playlist playlist)
        {
            Playlist = playlist;
            _propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
        }

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();
            Messenger?.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
        }
        /// <summary>
        /// Set while RemovePlaylist runs, so messages raised by the removal don't trigger a save of
        /// the playlist being removed.
        /// </summary>
        private bool _removing = false;
        private async void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            // This is a reference check, so a different Playlist object holding equal data is
            // ignored.
            if (ReferenceEquals(obj.Sender, Playlist) && !_removing)
            {
                await OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return Playlist.Name; }
            set
            {
                Playlist.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        private async Task OnPropertyChanged()
        {
            await DeviceManagerService.DeviceContext.UpdateResourcesPlaylistsAsync();
            await DeviceManagerService.PlaylistSaveAsync(Playlist);
        }
        public string Slot
        {
            get { return Playlist.Slot; }
            set
            {
                Playlist.Slot = value;
                RaisePropertyChanged("Slot");
            }
        }

        public int Number
        {
            get { return Playlist.Number; }
        }

        public Resolution Resolution { get { return Playlist.Resolution; } }

        public bool IsPlaylistEmpty
        {
            // A playlist counts as empty only when it has no name and its Slot equals
            // DaltalinBase.NULL. A named playlist with a NULL slot is not empty.
            get { return string.IsNullOrEmpty(Playlist.Name) && Playlist.Slot == DaltalinBase.NULL; }
        }

        public bool CanRemovePlaylist
        {
            get { return !IsPlaylistEmpty && DeviceManagerService.DeviceContext.CanManagePlaylists; }
        }

        public bool CanEditPlaylist
        {
            get { return CanRemovePlaylist; }
        }


        /// <summary>
        /// The attribute names CanRemovePlaylist alongside this action. That check needs a
        /// non-empty playlist and a device context that can manage playlists.
        /// </summary>
        [MvxCommand("RemovePlaylistAction", "CanRemovePlaylist")]
        public async Task RemovePlaylistAction()
        {
            UsageReporting.ReportUsage("PlaylistSettings_PlaylistRemove", Name + " " + Slot);
            var dialog = new DialogSettings { AffirmativeButtonText = "Yes, remove playlist" };
            // Only the affirmative button removes and saves the playlist. Any other dialog result
            // is reported as a cancel.
            if (await InteractionService.ShowMessageDialogAsync(LocalStrings.Playlist_Remove_Warning_Header, string.Format(LocalStrings.Playlist_Remove_Warning, Name), MessageDialogOptions.DestructiveAffirmativeAndNegative, dialog) == MessageDialogButtons.Affirmative)
            {
                UsageReporting.ReportUsage("PlaylistSettings_PlaylistRemove_Remove", Name + " " + Slot);
                await RemovePlaylist(true);
            }
            else
            {
                UsageReporting.ReportUsage("PlaylistSettings_PlaylistRemove_Cancel", Name + " " + Slot);
            }
        }

        public async Task RemovePlaylist(bool saveChanges)
        {
            try
            {
                _removing = true;
                await DeviceManagerService.PlaylistRemoveAsync(Playlist);
                if (saveChanges)
                {
                    await DeviceManagerService.PlaylistSaveAsync(Playlist);
                }
            }
            finally
            {
                // This runs even if the removal or the save throws, so the flag is always cleared
                // and bindings re-read every property of the changed playlist.
                _removing = false;
                RaiseAllPropertiesChanged();
            }
        }
    }
}
