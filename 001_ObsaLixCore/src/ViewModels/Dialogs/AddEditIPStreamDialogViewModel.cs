/*
 * Backs a dialog for adding or editing an IP stream, holding a name and a URL that are validated
 * each time they are set. Each setter records or clears an error under its property name, then
 * raises change notifications for the property and for CanExecuteAccept, which follows HasErrors
 * and so drives the Accept command. Create sets the title and button labels for add or edit mode
 * and resets both fields. Accept and Cancel report usage and finish the dialog with their button
 * value.
 */
using System;
using System.Linq;
using System.Text;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class AddEditIPStreamDialogViewModel : BaseDialogViewModel<AddEditIPStreamDialogButtons>
    {
        public bool Editing { get; private set; }

        public void Create(bool editing)
        {
            Editing = editing;

            Title = editing ? "Edit IP Stream" : "Add new IP Stream";
            Settings.AffirmativeButtonText = editing ? "Save" : "Add IP Stream";
            Settings.NegativeButtonText = "Cancel";

            // Resetting both fields runs their setters, so the dialog opens with a blank-field
            // error on each.
            Name = "";
            URL = "";
        }

        /// <summary>
        /// Read by ValidateProtocol and printed in its error message; matching is by prefix, so the
        /// order of entries does not matter.
        /// </summary>
        public static string[] SupportedProtocols = new string[] { "file", "http", "rtmp", "rtsp", "udp" };

        /// <summary>
        /// The name limit is counted in UTF-8 bytes, not characters: 64 ASCII letters fit, but only
        /// 32 two-byte characters such as "é".
        /// </summary>
        public const int NameMaxByteLength = 64;
        public const int URLMaxByteLength = 480;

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
        
        private string _url;
        public string URL
        {
            get { return _url; }
            set
            {
                _url = Uri.IsWellFormedUriString(value, UriKind.Absolute) ? Uri.UnescapeDataString(value) : value;

                if (String.IsNullOrWhiteSpace(_url))
                    AddError(String.Format(LocalStrings.Error_FieldCanNotBeBlank, nameof(URL)), nameof(URL));
                else if (Uri.EscapeUriString(_url).Length > URLMaxByteLength)
                    AddError(String.Format("{0} is exceeding the maximum length.", nameof(URL)), nameof(URL));
                else
                {
                    Exception outException;
                    // The extension reports a failure through outException, whose Message becomes
                    // the URL error.
                    if (!_url.ValidateUri(out outException))
                        AddError(outException.Message, nameof(URL));
                    else if (!ValidateProtocol(_url))
                        AddError(String.Format("{0} scheme is not supported.\nSupported schemes: {1} ", nameof(URL), string.Join(", ", SupportedProtocols)), nameof(URL));
                    else
                    {
                        RemoveError(nameof(URL));
                    }
                }

                RaisePropertyChanged(nameof(URL));
                RaisePropertyChanged(nameof(CanExecuteAccept));
            }
        }
        
        private bool ValidateProtocol(string url)
        {
            var lowerCaseUrl = url.ToLowerInvariant();
            return SupportedProtocols.Any((s) => lowerCaseUrl.StartsWith(s + ":"));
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
            // The usage detail is the edit flag, the name and the URL joined by spaces.
            UsageReporting.ReportUsage("AddEditIPStreamDialogViewModel_Accept", $@"{Editing} {Name} {URL}");

            Completed(AddEditIPStreamDialogButtons.Accepted);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("AddEditIPStreamDialogViewModel_Cancel", $@"{Editing} {Name} {URL}");

            Completed(AddEditIPStreamDialogButtons.Cancel);
        }

        public string _errorMessage;
    }
}
