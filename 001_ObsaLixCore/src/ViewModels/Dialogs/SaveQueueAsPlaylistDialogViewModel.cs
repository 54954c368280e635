/*
 * Backs the dialog that saves the current queue as a playlist, either into a free configuration
 * slot or over an existing playlist picked from a list. Create fills AvailablePlaylists, selects
 * new-playlist mode when the configuration has a free slot, clears the name and preselects a
 * resolution from the channel. Picking an existing playlist copies its name and number, while
 * switching to new mode takes the number of the first free slot. Accept is enabled when the name
 * is valid and one of the two targets is set.
 */
using System.Collections.Generic;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model;
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class SaveQueueAsPlaylistDialogViewModel : BaseDialogViewModel<SaveQueueAsPlaylistDialogButtons>
    {
        public SaveQueueAsPlaylistDialogViewModel()
        {
            // Created here so Create can append to it; its private setter is used nowhere else, so
            // bindings keep the same instance.
            AvailablePlaylists = new ObservableCollection<SelectedPlaylistItem>();
        }

        public void Create(IEnumerable<Playlist> availablePlaylists, Media4KInputConnector channel)
        {
            Channel = channel;

            Title = "Save as playlist";
            Settings.AffirmativeButtonText = "Save playlist";
            Settings.NegativeButtonText = "Cancel";

            // Only number and name are copied; e.g. playlist 3 "Morning" becomes an item (3,
            // "Morning").
            foreach (var playlist in availablePlaylists)
                AvailablePlaylists.Add(new SelectedPlaylistItem(playlist.Number, playlist.Name));

            // Checked first so the IsNewPlaylist setter finds a free slot; without one the flag
            // stays false and the user has to pick an existing playlist.
            if (IsNewPlaylistAvailable)
                IsNewPlaylist = true;

            // Cleared after the mode choice, so a new playlist starts with a blank-field error
            // even though its number is already set.
            Name = "";

            Resolution = Channel.Resolutions.First(r => r.Name == "1920x1080p60");
        }

        public Media4KInputConnector Channel { get; private set; }
        
        public ObservableCollection<SelectedPlaylistItem> AvailablePlaylists { get; private set; }

        /// <summary>
        /// Raises no notification of its own; it depends on the collection filled in Create.
        /// </summary>
        public bool IsAvailablePlaylists
        {
            get { return AvailablePlaylists.Count > 0; }
        }
        
        private SelectedPlaylistItem _selectedPlaylist;
        public SelectedPlaylistItem SelectedPlaylist
        {
            get { return _selectedPlaylist; }
            set
            {
                _selectedPlaylist = value;
                
                // Goes through the Name setter, so the existing playlist's name is validated
                // again.
                Name = _selectedPlaylist.Name;
                Number = _selectedPlaylist.Number;

                // Refreshes every binding at once, including CanExecuteAccept, which now sees a
                // non-null selection.
                RaiseAllPropertiesChanged();
            }
        }
        
        public int Number
        {
            get { return _number; }
            set
            {
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        public const int NameMaxByteLength = 64;

        private int _number;
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                if (String.IsNullOrWhiteSpace(_name))
                    AddError(String.Format(LocalStrings.Error_FieldCanNotBeBlank, nameof(Name)), nameof(Name));
                else if (Encoding.UTF8.GetByteCount(_name) > NameMaxByteLength)
                    AddError(String.Format("{0} is exceeding the maximum length.", nameof(Name)), nameof(Name));
                else if (value.Contains("\""))
                    AddError(String.Format("{0} cannot contain a quote.", nameof(Name)), nameof(Name));
                else
                    RemoveError(nameof(Name));

                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }

        private Resolution _resolution;
        public Resolution Resolution
        {
            get { return _resolution; }
            set
            {
                _resolution = value;
                
                RaisePropertyChanged(nameof(Resolution));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Reads the configuration on each get, so the tooltip reflects whether a free slot exists
        /// when it is bound.
        /// </summary>
        public String SaveAsNewTooltip => IsNewPlaylistAvailable 
            ? LocalStrings.Playlist_CreateNew
            : LocalStrings.Playlist_NoFreePlaylists;

        private bool _isNewPlaylist;
        public bool IsNewPlaylist
        {
            get { return _isNewPlaylist; }
            set
            {
                _isNewPlaylist = value;
                // A free slot is one with an empty name and a NULL slot; the number is taken only
                // when the flag is set to true. With no free slot, FirstOrDefault returns null
                // and this throws, so it is set only after IsNewPlaylistAvailable is true.
                if (value)
                    Number = ConfigurationService.Configuration.Resources.Playlists.FirstOrDefault(p => p.Name == string.Empty && p.Slot == DaltalinBase.NULL).Number;
                RaisePropertyChanged(nameof(IsNewPlaylist));
            }
        }

        public bool IsNewPlaylistAvailable
        {
            get
            {
                // E.g. playlists 1 "News", 2 "" with a NULL slot and 3 "" with a NULL slot: the
                // first match is 2, so this is true and IsNewPlaylist would take number 2.
                return ConfigurationService.Configuration.Resources.Playlists
                    .FirstOrDefault(p => p.Name == string.Empty && p.Slot == DaltalinBase.NULL) != null;
            }
        }
        
        public bool CanExecuteAccept
        {
            // Both new-slot mode and a selection count as a target; if both are set, Number holds
            // whichever was chosen last.
            get { return !HasErrors && (IsNewPlaylist || SelectedPlaylist != null); }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            // The usage detail is name, number and resolution joined by spaces.
            UsageReporting.ReportUsage("SaveQueueAsPlaylistDialogViewModel_Save", $@"{Name} {Number} {Resolution}");

            Completed(SaveQueueAsPlaylistDialogButtons.Save);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("SaveQueueAsPlaylistDialogViewModel_Cancel", $@"{Name} {Number} {Resolution}");

            Completed(SaveQueueAsPlaylistDialogButtons.Cancel);
        }

        public string _errorMessage;
    }

    /// <summary>
    /// Lightweight copy of a playlist's number and name for the selection list; it keeps no link to
    /// the Playlist it was made from.
    /// </summary>
    public class SelectedPlaylistItem
    {
        public int Number { get; set; }
        public string Name { get; set; }

        public SelectedPlaylistItem(int number, string name)
        {
            Number = number;
            Name = name;
        }
    }
}
