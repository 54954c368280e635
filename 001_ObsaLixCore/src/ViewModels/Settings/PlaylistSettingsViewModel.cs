/*
 * Builds the playlist settings page from the loaded configuration. Entering the page wraps each
 * configured playlist in a view model. If the configuration has none, it creates empty playlists
 * numbered 1 to MaxPlaylists instead. Entering the page also collects the names of slots holding a
 * Media4KInputCard. Leaving the page clears both collections. RemoveAllPlaylists asks for
 * confirmation, removes each non-empty playlist in turn and then clears the playlists saved on the
 * device.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class PlaylistSettingsViewModel : BaseSettingsPageViewModel
    {
        private List<string> _avipSlots;

        public ObservableCollection<PlaylistViewModel> Playlists
        {
            get { return _playlists; }
        }

        public List<string> AvipSlots
        {
            get { return _avipSlots; }
        }
          
        /// <summary>
        /// Fixed at 20 and independent of SystemSettings.MaxPlaylists, which decides how many
        /// placeholder playlists are created.
        /// </summary>
        public int TotalPlaylists
        {
            get { return 20; }
        }

        public int TotalUsedPlaylists
        {
            // A playlist counts as used if it has a non-empty name or a slot other than
            // DaltalinBase.NULL, so an unnamed playlist with a slot still counts.
            get { return Playlists.Count(p => p.Playlist.Name != string.Empty || p.Playlist.Slot != DaltalinBase.NULL); }
        }

        public int TotalFreePlaylists
        {
            // For example, 5 used playlists give 20 - 5 = 15 free.
            get { return TotalPlaylists - TotalUsedPlaylists; }
        }

        public bool CanManagePlaylists
        {
            get { return DeviceManagerService.DeviceContext.CanManagePlaylists; }
        }

        #region Lifecycle

        protected override void OnNavigatingTo()
        {
            _avipSlots = new List<string>();

            // Placeholders are created only when the configuration holds no playlists, numbered
            // from 1 up to and including MaxPlaylists.
            if (ConfigurationService.Configuration.Resources.Playlists.Count == 0)
            {
                for (int i = 1; i <= ConfigurationService.Configuration.SystemSettings.MaxPlaylists; i++)
                {
                    var playlist = ObjectCreator.Create<Playlist>(new { configuration = ConfigurationService.Configuration });
                    playlist.Number = i;
                    Playlists.Add(ObjectCreator.Create<PlaylistViewModel>(new { playlist = playlist }));
                }
            }
            else
            {
                foreach (var playlist in ConfigurationService.Configuration.Resources.Playlists)
                {
                    Playlists.Add(ObjectCreator.Create<PlaylistViewModel>(new { playlist = playlist }));
                }
            }

            foreach (Slot slot in ConfigurationService.Configuration.Slots.Where(s => s.Card is Media4KInputCard))
            {
                _avipSlots.Add(slot.FullName);
            }

            // These counts are computed on each read, so notifications are raised after the
            // collection is filled to make bindings read them again.
            RaisePropertyChanged(() => TotalUsedPlaylists);
            RaisePropertyChanged(() => TotalFreePlaylists);
            RaisePropertyChanged(() => AvipSlots);
        }

        protected override void OnNavigatingFrom()
        {
            _avipSlots = null;
            // OnNavigatingTo appends to this same collection, so without this clear, returning to
            // the page would list every playlist twice.
            _playlists.Clear();
        }

        #endregion

        public bool CanRemoveAllPlaylists
        {
            get { return DeviceManagerService.DeviceContext.CanManagePlaylists; }
        }

        private ObservableCollection<PlaylistViewModel> _playlists = new ObservableCollection<PlaylistViewModel>();

        /// <summary>
        /// Binds the command named RemoveAllPlaylists and uses CanRemoveAllPlaylists to decide
        /// whether it can run.
        /// </summary>
        [MvxCommand("RemoveAllPlaylists", "CanRemoveAllPlaylists")]
        public async Task RemoveAllPlaylists()
        {
            UsageReporting.ReportUsage("Settings_Playlists_RemoveAllPlaylists", "");
            
            var options = new DialogSettings() { AffirmativeButtonText = "Yes, remove all playlists" };
            if (await this.InteractionService.ShowMessageDialogAsync(Resources.LocalStrings.Playlist_Remove_All_Warning_Header, Resources.LocalStrings.Playlist_Remove_All_Warning, MessageDialogOptions.DestructiveAffirmativeAndNegative, options) == MessageDialogButtons.Affirmative)
            {
                UsageReporting.ReportUsage("Settings_Playlists_RemoveAllPlaylists_Remove", "");
                // Removals are awaited one after another, and playlists reporting IsPlaylistEmpty
                // are skipped.
                foreach (var playlist in Playlists)
                {
                    if (playlist.IsPlaylistEmpty)
                    {
                        continue;
                    }
                    await playlist.RemovePlaylist(false);
                }

                // We need to reset the local configuration.
                await this.DeviceManagerService.ClearSavedPlaylistsAsync();
            }
            else
            {
                UsageReporting.ReportUsage("Settings_Playlists_RemoveAllPlaylists_Cancel", "");
            }
        }
    }
}
