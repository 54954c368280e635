/*
 * Backs a dialog that asks for an encoder's IP address. Create only sets the title and button
 * labels; the address is checked solely for being blank, with no format check, and each change
 * refreshes CanExecuteAccept, which follows HasErrors. Accept and Cancel report the address and
 * finish with their button value.
 */
using System;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class FindEncoder100DialogViewModel : BaseDialogViewModel<FindEncoder100DialogButtons>
    {
        private string _ipAddress;
        public string IPAddress
        {
            get { return _ipAddress; }
            set
            {
                // Any non-blank text is accepted here, e.g. "abc" clears the error.
                _ipAddress = value;

                if (String.IsNullOrWhiteSpace(_ipAddress))
                    AddError(String.Format(LocalStrings.Error_FieldCanNotBeBlank, nameof(_ipAddress)), nameof(IPAddress));
                else
                    RemoveError(nameof(IPAddress));

                RaisePropertyChanged(nameof(IPAddress));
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
        
        public void Create()
        {
            Title = "Find encoder by IP address";
            Settings.AffirmativeButtonText = "Find";
            Settings.NegativeButtonText = "Cancel";
        }

        public bool CanExecuteAccept
        {
            get { return !HasErrors; }
        }

        [MvxCommand("Accept", "CanExecuteAccept")]
        public void Accept()
        {
            // The address stays null until the view first sets it, hence the fallback to an empty
            // string.
            UsageReporting.ReportUsage("FindEncoder100DialogViewModel_Accept", IPAddress ?? "");

            Completed(FindEncoder100DialogButtons.Accepted);
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("FindEncoder100DialogViewModel_Cancel", IPAddress ?? "");

            Completed(FindEncoder100DialogButtons.Cancel);
        }

        public string _errorMessage;
    }
}
