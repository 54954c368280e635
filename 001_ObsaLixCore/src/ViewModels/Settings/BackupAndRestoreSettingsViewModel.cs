/*
 * Settings page that backs up the connected device to its internal storage or restores it from
 * there, each only after the user confirms in a Yes/No dialog. While the device call runs, a
 * progress dialog is shown. BackupSucceed and RestoreSucceed are tri-state so the view can tell
 * "running" (null) from success (true) and failure (false). A restore also rebuilds the local
 * configuration, hands it to the device and then navigates to the home page. Each command reports
 * a usage event when invoked, and another with the outcome once a confirmed run ends.
 */
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class BackupAndRestoreSettingsViewModel : BaseSettingsPageViewModel
    {
        #region Fields
        /// <summary>
        /// Null before the first run and while a backup is in progress, true after success, false
        /// after any exception.
        /// </summary>
        private bool? _backupSucceed;
        private bool? _restoreSucceed;
        #endregion

        #region Properties
        public bool? BackupSucceed
        {
            get { return _backupSucceed; }
            set
            {
                _backupSucceed = value;
                RaisePropertyChanged(nameof(BackupSucceed));
            }
        }

        public bool? RestoreSucceed
        {
            get { return _restoreSucceed; }
            set
            {
                _restoreSucceed = value;
                RaisePropertyChanged(nameof(RestoreSucceed));
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Command availability comes from CanExecuteBackup; the base class raises change for every
        /// property when the device context changes, so the button state is re-read.
        /// </summary>
        [MvxCommand("Backup", "CanExecuteBackup")]
        public async Task Backup()
        {
            UsageReporting.ReportUsage("Settings_BackupToSDCard", "");
            var dialogSettings = new DialogSettings();
            dialogSettings.AffirmativeButtonText = "Yes, backup my device";
            dialogSettings.NegativeButtonText = "No, thanks";
            // Only the Affirmative button continues; any other result ends the command with no
            // further state change and no "Finished" report.
            var dialogButton = await InteractionService.ShowMessageDialogAsync("Backup to Internal Storage!", $"You are about to replace the current backup on your device: {DeviceManagerService.DeviceContext.Device.Connection.Name}\n\nDo you want to continue with the Backup?", MessageDialogOptions.AffirmativeAndNegative, dialogSettings);
            if (dialogButton == MessageDialogButtons.Affirmative)
            {
                try
                {
                    // The using block disposes the progress dialog on leaving it, including when
                    // the backup throws, before the catch runs.
                    using (var progressDialog = ObsaLix.Core.Providers.ObjectCreator.CreateAndStart<ViewModels.Dialogs.ProgressDialogViewModel>(null))
                    {
                        progressDialog.Title = "Backing up to the Internal Storage!";
                        progressDialog.Message = $"Please wait...\n\nDevice: {DeviceManagerService.DeviceContext.Device.Connection.Name}";
                        this.InteractionService.ShowProgressDialog(progressDialog);
                        // Cleared after the dialog appears so a true or false from an earlier run
                        // is not shown while this backup is pending.
                        BackupSucceed = null;
                        await DeviceManagerService.BackupToSDCardAsync();
                        BackupSucceed = true;
                    }
                }
                catch
                {
                    // Any exception from the progress dialog or the device call lands here, so the
                    // failure is shown through BackupSucceed rather than propagated.
                    BackupSucceed = false;
                }
                finally
                {
                    // By this point the try or the catch has set true or false, so the outcome
                    // string sent is "True" or "False".
                    UsageReporting.ReportUsage("Settings_BackupToSDCard_Finished", BackupSucceed.HasValue ? BackupSucceed.Value.ToString() : null);
                }
            }
        }

        public bool CanExecuteBackup
        {
            get { return DeviceManagerService.DeviceContext.CanBackupToSDCardAsync; }
        }

        [MvxCommand("Restore", "CanExecuteRestore")]
        public async Task Restore()
        {
            UsageReporting.ReportUsage("Settings_RestoreFromSDCard", "");
            var dialogSettings = new DialogSettings();
            dialogSettings.AffirmativeButtonText = "Yes, restore my device";
            dialogSettings.NegativeButtonText = "No, thanks";
            var dialogButton = await InteractionService.ShowMessageDialogAsync("Restore from Internal Storage!", $"You are about to replace the live configuration on your device: {DeviceManagerService.DeviceContext.Device.Connection.Name}\n\nThis will restart your device and return to the Home page.\n\nDo you want to continue with the Restore?", MessageDialogOptions.AffirmativeAndNegative, dialogSettings);
            if (dialogButton == MessageDialogButtons.Affirmative)
            {
                try
                {
                    using (var progressDialog = ObsaLix.Core.Providers.ObjectCreator.CreateAndStart<ViewModels.Dialogs.ProgressDialogViewModel>(null))
                    {
                        progressDialog.Title = "Restoring from the Internal Storage!";
                        progressDialog.Message = $"Please wait...\n\nDevice: {DeviceManagerService.DeviceContext.Device.Connection.Name}";
                        this.InteractionService.ShowProgressDialog(progressDialog);
                        // Same tri-state reset as in Backup, for the restore result.
                        this.RestoreSucceed = null;
                        await DeviceManagerService.RestoreFromSDCardAsync();
                        // Order matters: the device restore runs first, then the local
                        // configuration is reset with LoadBlankAsync, and only then is
                        // ConfigurationService.Configuration passed to LoadConfigurationAsync, so
                        // the device receives the freshly loaded object.
                        await ConfigurationService.LoadBlankAsync();
                        await DeviceManagerService.LoadConfigurationAsync(ConfigurationService.Configuration);
                        RestoreSucceed = true;
                        // Navigation happens only after all three awaited steps succeed; on
                        // failure the user stays here with RestoreSucceed false. A throw from
                        // ShowViewModel would also flip the result to false.
                        ShowViewModel<HomePageViewModel>();
                    }
                }
                catch
                {
                    this.RestoreSucceed = false;
                }
                finally
                {
                    UsageReporting.ReportUsage("Settings_RestoreFromSDCard_Finished", RestoreSucceed.HasValue ? RestoreSucceed.Value.ToString() : null);
                }
            }
        }

        public bool CanExecuteRestore
        {
            get { return DeviceManagerService.DeviceContext.CanRestoreFromSDCardAsync; }
        }
        #endregion
    }
}
