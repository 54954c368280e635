/*
 * A settings page model that edits a working copy of the user certificate settings and commits it
 * to the device on request. Create supplies the copy and must run before anything else, since
 * every member reads it. Save writes the copy into the live configuration, applies it to the
 * device, reloads the device configuration and goes to the home page, while Cancel copies the live
 * values back over the copy. Separate commands pick a PKCS 12 file, install it through a dialog or
 * remove the installed certificate, and both install and remove re-pull the certificate details
 * from the device into the copy.
 */
using ObsaLix.Core.ViewModels.Dialogs;
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Stores.IO;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class CertificateSettingsViewModel
        : BaseSettingsPageViewModel
    {

        /// <summary>
        /// AcceptChanges marks the supplied values as the baseline, so HasChanges stays false until
        /// the user edits something through the bindings.
        /// </summary>
        public void Create(UserCertificateSettings item)
        {
            CopyUserCertificateSettings = item;
            CopyUserCertificateSettings.AcceptChanges();
        }

        #region BaseViewModel

        public override bool ShowSaveButton => true;

        /// <summary>
        /// Nothing happens unless the copy has changes and the user picks the affirmative button in
        /// the confirmation dialog.
        /// </summary>
        public override async Task SaveSettings()
        {
            if (CopyUserCertificateSettings.HasChanges())
            {
                var dialogSettings = new DialogSettings();
                dialogSettings.AffirmativeButtonText = "Yes, change certificate settings";
                dialogSettings.NegativeButtonText = "No, thanks";
                var result = await InteractionService.ShowMessageDialogAsync(
                    "Change Certificate Settings!",
                    $"You are about to change the certificate settings on your device: {DeviceManagerService.DeviceContext.Device.Connection.Name}" +
                    "\n\nThis will restart your device and return to the Home page.\n\nDo you want to continue?",
                    MessageDialogOptions.AffirmativeAndNegative,
                    dialogSettings);

                if (result == MessageDialogButtons.Affirmative)
                {
                    try
                    {
                        // Null marks a save in progress, so the view can tell it apart from an
                        // earlier true or false outcome.
                        SaveCertificateSettingsSucceed = null;

                        // Save configuration
                        UpdateSettingsValues(CopyUserCertificateSettings, ConfigurationService.Configuration.CertificateSettings.UserCertificateSettings);

                        // Apply the certificate settings
                        //
                        await DeviceManagerService.ApplyCertificateSettingsAsync();

                        // To check if the user certificate has been enabled or disabled the 
                        // blank device configuration is disabled and then the device configuration is enabled.
                        //
                        await ConfigurationService.LoadBlankAsync();
                        // The configuration passed here is read after LoadBlankAsync has finished,
                        // so the device receives whatever that call leaves in
                        // ConfigurationService.Configuration.
                        await DeviceManagerService.LoadConfigurationAsync(ConfigurationService.Configuration);

                        SaveCertificateSettingsSucceed = true;

                        // Navigation happens only on success, and a failed save leaves the user on
                        // this page.
                        ShowViewModel<HomePageViewModel>();
                    }
                    catch
                    {
                        // Every exception from the apply and reload steps is swallowed here, so
                        // the only trace of the failure is this property and the usage report.
                        SaveCertificateSettingsSucceed = false;
                    }
                    finally
                    {
                        // By this point the flag has been set to true or false, so the report
                        // carries "True" or "False".
                        UsageReporting.ReportUsage("Settings_ApplyCertificateSettings_Finished", SaveCertificateSettingsSucceed?.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// UpdateSettingsValues takes the source first, the reverse of the save call, so any edits
        /// in the copy are overwritten by the live configuration.
        /// </summary>
        public override void CancelSettings()
        {
            if (CopyUserCertificateSettings.HasChanges())
            {
                UpdateSettingsValues(ConfigurationService.Configuration.CertificateSettings.UserCertificateSettings, CopyUserCertificateSettings);
            }
        }

        /// <summary>
        /// Three states: null before a save or while one runs, true after success, false after any
        /// failure.
        /// </summary>
        private bool? _saveCertificateSettingsSucceed = null;
        public bool? SaveCertificateSettingsSucceed
        {
            get
            {
                return _saveCertificateSettingsSucceed;
            }

            set
            {
                _saveCertificateSettingsSucceed = value;
                RaisePropertyChanged(() => SaveCertificateSettingsSucceed);
            }
        }

        /// <summary>
        /// Bindings edit this working copy, and the live configuration is changed only when
        /// SaveSettings runs.
        /// </summary>
        public UserCertificateSettings CopyUserCertificateSettings { get; private set; }

        #endregion

        #region User Certificate

        /// <summary>
        /// These three values come from the live configuration rather than the copy, so they still
        /// show the previous certificate until a save.
        /// </summary>
        public string CurrentCertificateName => ConfigurationService.Configuration.CertificateSettings.CurrentCertificateSettings.Name;
        public string CurrentCertificateStartDate => ConfigurationService.Configuration.CertificateSettings.CurrentCertificateSettings.StartDate;
        public string CurrentCertificateExpiryDate => ConfigurationService.Configuration.CertificateSettings.CurrentCertificateSettings.ExpiryDate;

        public bool UserCertificateEnabled
        {
            get
            {
                // Only the On value maps to true, and any other enum value reads as false.
                return (CopyUserCertificateSettings.Enabled == UserCertificate_Enabled.On);
            }

            set
            {
                CopyUserCertificateSettings.Enabled = value ? UserCertificate_Enabled.On : UserCertificate_Enabled.Off;
                // Toggling changes only the copy, and the device is untouched until SaveSettings.
                RaisePropertyChanged(() => UserCertificateEnabled);
            }
        }

        /// <summary>
        /// These details are refreshed from the device by UpdateUserCertificateDetailsAsync after
        /// an install or a removal.
        /// </summary>
        public string UserCertificateName => CopyUserCertificateSettings.Name;
        public string UserCertificateStartDate => CopyUserCertificateSettings.StartDate;
        public string UserCertificateExpiryDate => CopyUserCertificateSettings.ExpiryDate;

        /// <summary>
        /// The setter also raises CanExecuteInstallUserCertificate, so the install command
        /// re-checks whether the new path exists.
        /// </summary>
        public string Pkcs12FilePath { get { return _pkcs12FilePath; } set { _pkcs12FilePath = value; RaisePropertyChanged(() => Pkcs12FilePath); RaisePropertyChanged(() => CanExecuteInstallUserCertificate); } }
        private string _pkcs12FilePath = null;

        /// <summary>
        /// Both passwords default to empty and are handed unchanged to the install dialog.
        /// </summary>
        public string Pkcs12Password { get; set; } = string.Empty;
        public string PrivateKeyPassword { get; set; } = string.Empty;

        public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; RaisePropertyChanged(() => ErrorMessage); } }
        public string _errorMessage = null;

        /// <summary>
        /// Pkcs12FilePath changes only when the picker reports a selection, so a cancelled pick
        /// keeps the earlier path, and any exception is swallowed.
        /// </summary>
        [MvxCommand("OpenPkcs12File")]
        public void OpenPkcs12File()
        {
            UsageReporting.ReportUsage("Settings_OpenPkcs12File");

            try
            {
                string pkcs12FilePath = "";
                // The filter accepts .p12, .pfx and .dat files.
                if (InteractionService.TrySelectSingleFileLoad(ref pkcs12FilePath, "", "Select PKCS 12 file to load.",
                                                              "PKCS 12 file (*.p12;*.pfx;*.dat)|*.p12;*.pfx;*.dat"))
                {
                    Pkcs12FilePath = pkcs12FilePath;
                    UsageReporting.ReportUsage("Settings_OpenPkcs12File_Opened", pkcs12FilePath);
                }
            }
            catch
            {
                return;
            }
        }

        [MvxCommand("RemoveUserCertificate")]
        public async Task RemoveUserCertificate()
        {
            UsageReporting.ReportUsage("Settings_Certificates_RemoveUserCertificate");

            var dialogSettings = new DialogSettings();
            dialogSettings.AffirmativeButtonText = "Yes, remove user certificate";
            var userResponse = LocalStrings.Settings_Certificates_RemoveUserCertificate_Message;
            // When the certificate is enabled, the warning text is put before the normal message,
            // separated by a blank line.
            if (UserCertificateEnabled)
            {
                userResponse = LocalStrings.Settings_Certificates_RemoveUserCertificate_WarningMessage + "\n\n" + LocalStrings.Settings_Certificates_RemoveUserCertificate_Message;
            }

            var result = await InteractionService.ShowMessageDialogAsync(
                LocalStrings.Settings_Certificates_RemoveUserCertificate_Title,
                userResponse,
                MessageDialogOptions.DestructiveAffirmativeAndNegative,
                dialogSettings);

            if (result == MessageDialogButtons.Affirmative)
            {
                UsageReporting.ReportUsage("Settings_Certificates_RemoveUserCertificate_Remove");

                // There is no try block, so a failure in the removal or the refresh propagates to
                // the caller.
                await DeviceManagerService.RemoveUserCertificateAsync();
                await UpdateUserCertificateDetailsAsync();
            }
            else
            {
                UsageReporting.ReportUsage("Settings_Certificates_RemoveUserCertificate_Cancel");
            }
        }

        /// <summary>
        /// The file store is resolved and the file checked each time the command asks whether it
        /// can run.
        /// </summary>
        public bool CanExecuteInstallUserCertificate => Mvx.Resolve<IFileStore>().FileExists(Pkcs12FilePath);
        [MvxCommand("InstallUserCertificate", "CanExecuteInstallUserCertificate")]
        public async Task InstallUserCertificate()
        {
            // Clears any error left by an earlier attempt before trying again.
            ErrorMessage = "";
            try
            {
                // The private key password is passed under the name KeyPassword.
                var installDialog = ObjectCreator.CreateAndStart<InstallUserCertificateDialogViewModel>(new { Pkcs12FilePath, Pkcs12Password, KeyPassword = PrivateKeyPassword });
                // The details are refreshed only when the dialog ends with Close, and any other
                // result leaves them as they were.
                if (await InteractionService.ShowDialogAsync(installDialog) == InstallUserCertificateDialogButtons.Close)
                {
                    await UpdateUserCertificateDetailsAsync();
                }
            }
            catch (Exception ex)
            {
                 // The error appears twice: inline through ErrorMessage, then in a modal dialog
                 // that has only a Dismiss button.
                 ErrorMessage = "PKCS 12 error (" + ex.Message + ")";

                var dialogSettings = new DialogSettings();
                dialogSettings.AffirmativeButtonText = "Dismiss";
                await InteractionService.ShowMessageDialogAsync(
                        LocalStrings.Settings_Certificates_Error_Pkcs12Error,
                        $"{LocalStrings.Settings_Certificates_Error_Pkcs12Open} {ex.Message}",
                        MessageDialogOptions.Affirmative,
                        dialogSettings);

                // Refreshes every binding once the error dialog closes.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// The copy is overwritten with the pulled values, so unsaved edits in the copy, such as a
        /// toggled Enabled, are lost.
        /// </summary>
        private async Task UpdateUserCertificateDetailsAsync()
        {
            // Check for configuration details to display.
            //
            await DeviceManagerService.DeviceContext.PullUserCertificateAsync();

            // Copy pulled configuration back to current
            //
            UpdateSettingsValues(ConfigurationService.Configuration.CertificateSettings.UserCertificateSettings, CopyUserCertificateSettings);

            // Updates all bound properties, since many of them read the copy that was just
            // overwritten.
            RaiseAllPropertiesChanged();
        }
        #endregion
    }
}
