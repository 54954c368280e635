/*
 * Backs a dialog that asks for a file or folder name inside a directory. The name is validated as
 * it would be stored: the extension of OriginalPath is appended, and both the resulting name and
 * the full path under Path are checked against byte limits before the quote and invalid-character
 * checks. The Name setter reads Path and OriginalPath, so they need to be set before Name or
 * Create. Accept and Cancel report usage and finish the dialog.
 */
using System;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;
using System.Text;
using System.IO;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class FileSystenItemDialogViewModel : BaseDialogViewModel<FileSystenItemDialogButtons>
    {
        public bool DestructiveAffirmative { get; set; }

        public const int PathMaxByteLength = 480;
        public const int NameMaxByteLength = 255;

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                // E.g. OriginalPath "/media/clip.mp4" and Name "new" give "new.mp4"; with the
                // default empty OriginalPath no extension is added.
                var fileNameWithExtension = _name + System.IO.Path.GetExtension(OriginalPath);

                if (String.IsNullOrWhiteSpace(_name))
                    AddError(String.Format(LocalStrings.Error_FieldCanNotBeBlank, nameof(Name)), nameof(Name));
                else if (Encoding.UTF8.GetByteCount(fileNameWithExtension) > NameMaxByteLength)
                    AddError(String.Format("{0} is exceeding the maximum name length.", nameof(Name)), nameof(Name));
                else if (Encoding.UTF8.GetByteCount(Path + "/" + fileNameWithExtension) > PathMaxByteLength)
                    AddError(String.Format("{0} is exceeding the maximum path length.", nameof(Name)), nameof(Name));
                else if (value.Contains("\""))
                    AddError(String.Format("{0} cannot contain a quote.", nameof(Name)), nameof(Name));
                else if ( value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1 || value.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1)
                    AddError(String.Format("{0} has invalid characters.", nameof(Name)), nameof(Name));
                else
                    RemoveError(nameof(Name));

                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }

        /// <summary>
        /// The name as the caller sets and reads it; the view edits it through Name.
        /// </summary>
        public string Text { get { return Name; } set { Name = value; } }

        /// <summary>
        /// Extension, without the dot, that the caller adds back to the name.
        /// </summary>
        public string Extension { get; set; }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public void Create()
        {
            // Runs the setter so the dialog opens with a blank-field error.
            Name = "";
        }

        public bool CanExecuteAccept
        {
            get { return !HasErrors; }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            // The usage detail is the directory and the new name joined by a space.
            UsageReporting.ReportUsage("CreateFolderDialogViewModel_Accept", Path + " " + Name);

            Completed(FileSystenItemDialogButtons.Accepted);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("CreateFolderDialogViewModel_Cancel", Path + " " + Name);

            Completed(FileSystenItemDialogButtons.Cancel);
        }

        public string Message { get; set; } = "";
        public string OriginalPath { get; set; } = "";
        public string Path { get; set; } = "";
        public string ConditionMessage { get; set; } = "";

        public string _errorMessage;
    }
}
