/*
 * Drives a dialog that installs a user certificate from a PKCS#12 file and reports the outcome.
 * Pkcs12FilePath and Pkcs12Password must be set before Start, because Start resolves the install
 * service and reads the file's attributes once into a dictionary. The certificate getters all read
 * from that dictionary. StartInstall sets the progress flags and message, awaits the service's
 * install and turns its result into a status line. It then reveals the Close button, which leads
 * to Close; Cancel ends the dialog with its own button value.
 */
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Dialogs
{

    public class InstallUserCertificateDialogViewModel : BaseDialogViewModel<InstallUserCertificateDialogButtons>
    {
        private string _message;
        private string _status;
        private bool _isCloseButtonVisible = false;   // "Close"
        private bool _isUpdating = false;             // "... in progress"
        private bool _isUpdateStarted = false;
        /// <summary>
        /// Null until Start runs, so every attribute getter needs Start to have completed. The
        /// getters read the keys CN, StartDate, ExpiryDate and HasCA.
        /// </summary>
        private Dictionary<string, string> _pkcs12Attributes;

        private IUserCertificateInstallService _userCertService;

		public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public bool IsCloseButtonVisible
        {
            get => _isCloseButtonVisible;
            set
            {
                _isCloseButtonVisible = value;
                RaisePropertyChanged(() => IsCloseButtonVisible);
            }
        }

        public bool IsUpdating
        {
            get => _isUpdating;
            set
            {
                _isUpdating = value;
                RaisePropertyChanged(() => IsUpdating);
            }
        }

        public bool IsUpdateStarted
        {
            get => _isUpdateStarted;
            set
            {
                _isUpdateStarted = value;
                RaisePropertyChanged(() => IsUpdateStarted);
            }
        }

        public string Pkcs12FilePath { get; set; } = "";
        public string Pkcs12Password { get; set; } = string.Empty;
        public string KeyPassword { get; set; } = string.Empty;

        /// <summary>
        /// Returns an empty string rather than throwing when the file gave no CN, and the two date
        /// getters below do the same.
        /// </summary>
        public string UserCertificateCN
        {
            get
            {
                if (!_pkcs12Attributes.ContainsKey("CN"))
                    return "";
                return _pkcs12Attributes["CN"];
            }
        }

        public string UserCertificateStartDate
        {
            get
            {
                if (!_pkcs12Attributes.ContainsKey("StartDate"))
                    return "";
                return _pkcs12Attributes["StartDate"];
            }
        }

        public string UserCertificateExpiryDate
        {
            get
            {
                if (!_pkcs12Attributes.ContainsKey("ExpiryDate"))
                    return "";
                return _pkcs12Attributes["ExpiryDate"];
            }
        }

        /// <summary>
        /// Unlike the other getters it indexes HasCA directly, so the dictionary must contain that
        /// key. Any text bool.TryParse rejects yields false: "True" gives true, while "yes" gives
        /// false.
        /// </summary>
        public bool HasCaCertificate {
            get
            {
                bool result = false;
                bool.TryParse(_pkcs12Attributes["HasCA"], out result);
                return result;
            }
        }

		public override void Start()
        {
			base.Start();
            Title = "Install user certificate";
            Settings.AffirmativeButtonText = "Start update";
            Settings.NegativeButtonText = "Cancel";
            Settings.FirstAuxiliaryButtonText = "Close";
            // The service is resolved here rather than in a constructor, so StartInstall depends
            // on Start having run first.
            _userCertService = Mvx.Resolve<IUserCertificateInstallService>();
            // The attributes are read with the file path and password as they stand when Start
            // runs; later changes to those properties do not refresh them.
            _pkcs12Attributes = _userCertService.GetPkcs12CertificateAttributes(Pkcs12FilePath, Pkcs12Password);
        }

        [MvxCommand]
        public async Task StartInstall()
        {
            UsageReporting.ReportUsage(nameof(InstallUserCertificateDialogViewModel) + "_Accept", "");

            // IsUpdateStarted is set here and never cleared, so it stays true after the attempt
            // finishes, whether it succeeds or fails.
            IsUpdateStarted = true;
            IsUpdating = true;
            Message = LocalStrings.Settings_Certificates_User_InstallingMessage;
            Status = "Updating";

            // The same path and passwords used to read the attributes are passed again, with
            // KeyPassword added.
            var result = await _userCertService?.InstallAsync(Pkcs12FilePath, Pkcs12Password, KeyPassword);

            if (result == UserCertificateInstallResult.Success)
            {
                Status = "Update successful";
            }
            else
            {
                // On any failure the message changes to the failure text, and the switch below
                // picks only the status line.
                Message = LocalStrings.Settings_Certificates_User_InstallingFailedMessage;

                switch (result)
                {
                    case UserCertificateInstallResult.FailedInvalidPrivateKey:
                        Status = "Private key must be EC";
                        break;

                    case UserCertificateInstallResult.FailedPKCS12Password:
                        Status = "Invalid PKCS12 password or corrupt file";
                        break;

                    case UserCertificateInstallResult.FailedTimeout:
                        Status = "Update certificate timed out";
                        break;

                    case UserCertificateInstallResult.FailedInvalidUserCertificate:
                        Status = "User certificate is invalid";
                        break;

                    case UserCertificateInstallResult.FailedDecryptProblem:
                        Status = "Could not decrypt the user certificate";
                        break;

                    case UserCertificateInstallResult.FailedFileCorrupt:
                        Status = "User certificate is corrupt";
                        break;

                    // A missing directory and a missing file give the same status.
                    case UserCertificateInstallResult.FailedDirectoryMissing:
                    case UserCertificateInstallResult.FailedFileNotFound:
                        Status = "User certificate could not be found";
                        break;

                    case UserCertificateInstallResult.FailedWriteError:
                        Status = "User certificate could not be saved";
                        break;

                    case UserCertificateInstallResult.FailedNoEncryptionKey:
                        Status = "Could not get encryption key from device";
                        break;

                    case UserCertificateInstallResult.Failed:
                    // Failed and any result not listed show the enum member's name, for example
                    // "Failed".
                    default: // for the others the enum string version should be good enough
                        Status = result.ToString();
                        break;

                }
            }

            // Close appears only once the attempt has finished, on success or failure, and
            // IsUpdating drops at the same point.
            IsCloseButtonVisible = true;
            IsUpdating = false;
        }

        [MvxCommand]
        public void Close()
        {
            UsageReporting.ReportUsage(nameof(InstallUserCertificateDialogViewModel) + "_" + nameof(Close), "");
            Completed(InstallUserCertificateDialogButtons.Close);
        }

        [MvxCommand]
        public void Cancel()
        {
            UsageReporting.ReportUsage(nameof(InstallUserCertificateDialogViewModel) + "_" + nameof(Cancel), "");
            Completed(InstallUserCertificateDialogButtons.Cancel);
        }
    }
}
