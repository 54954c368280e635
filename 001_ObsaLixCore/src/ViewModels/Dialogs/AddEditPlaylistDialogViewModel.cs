/*
 * Backs a dialog for adding or editing a playlist on a given input channel, with a validated name
 * and a chosen resolution. Create stores the channel, sets title and buttons for add or edit mode,
 * clears the name (which records a blank-field error) and preselects a resolution from the
 * channel. The name setter keeps its error state in step with CanExecuteAccept; Accept and Cancel
 * report usage and finish the dialog.
 */
using System;
using System.Linq;
using System.Text;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class AddEditPlaylistDialogViewModel : BaseDialogViewModel<AddEditPlaylistDialogButtons>
    {
        public bool Editing { get; private set; }

        public void Create(bool editing, Media4KInputConnector channel)
        {
            Editing = editing;
            // Channel is set before the resolution lookup below, which reads it.
            Channel = channel;

            Title = editing ? "Edit playlist" : "Add new playlist";
            Settings.AffirmativeButtonText = editing ? "Save" : "Add playlist";
            Settings.NegativeButtonText = "Cancel";

            Name = "";
            
            // Throws InvalidOperationException if the channel offers no resolution named
            // "1920x1080p60", since First has no fallback.
            Resolution = Channel.Resolutions.First(r => r.Name == "1920x1080p60");
        }

        public Media4KInputConnector Channel { get; private set; }

        /// <summary>
        /// Counted in UTF-8 bytes, so multi-byte characters use up the 64 faster than ASCII ones.
        /// </summary>
        public const int NameMaxByteLength = 64;

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                // Checks run in order and the first failing one supplies the error; an empty name
                // stops at the blank check before length or quotes are looked at.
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
                // No validation here; any value, including null, is stored.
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

        public bool CanExecuteAccept
        {
            get { return !HasErrors; }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            // The resolution is written through its ToString form.
            UsageReporting.ReportUsage("AddEditPlaylistDialogViewModel_Accept", $@"{Editing} {Name} {Resolution}");

            Completed(AddEditPlaylistDialogButtons.Accepted);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("AddEditPlaylistDialogViewModel_Cancel", $@"{Editing} {Name} {Resolution}");

            Completed(AddEditPlaylistDialogButtons.Cancel);
        }

        public string _errorMessage;
    }
}
