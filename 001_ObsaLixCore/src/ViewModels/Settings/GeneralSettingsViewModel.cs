/*
 * Backs the general settings page: a SystemSettings copy handed to Create is edited through bound
 * properties, then written into the live configuration and sent to the device on save, or
 * overwritten from the configuration on cancel. A factory-reset command asks for options in a
 * dialog, resets the device, reloads a blank configuration and returns home. It reports usage
 * before and after, and keeps the outcome in a three-state flag.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.Services;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class GeneralSettingsViewModel : BaseSettingsPageViewModel
    {
        #region Fields

        bool _isResetEnabled = true;
        /// <summary>
        /// Null while a reset is running, true once the reset and reload finished, false if any
        /// step threw.
        /// </summary>
        bool? _factoryResetSucceeded;

        #endregion

        #region Constructor

        public GeneralSettingsViewModel()
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Must run before any bound property, Save or Cancel is used, since all of them read
        /// CopySystemSettings. Calling AcceptChanges at once sets the baseline, so Save and Cancel
        /// act only on edits made afterwards.
        /// </summary>
        public void Create(SystemSettings item)
        {
            CopySystemSettings = item;
            CopySystemSettings.AcceptChanges();
        }

        #endregion

        #region IConfigurationViewModel Implementation

        public SystemSettings CopySystemSettings { get; private set; }

        #endregion

        #region Bindable

        public override bool ShowSaveButton
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Passes the working copy first and the live configuration second to UpdateSettingsValues,
        /// then pushes and saves through the device manager. AcceptChanges is reached only when
        /// both awaits complete.
        /// </summary>
        public override async Task SaveSettings()
        {
            if (CopySystemSettings.HasChanges())
            {
                UpdateSettingsValues(CopySystemSettings, ConfigurationService.Configuration.SystemSettings);
                await DeviceManagerService.PushSettings();
                await DeviceManagerService.SaveSystemSettings();
                CopySystemSettings.AcceptChanges();
            }
        }

        /// <summary>
        /// Uses the reverse argument order of SaveSettings, so the live configuration is the source
        /// and the working copy the target. No property-changed events are raised here.
        /// </summary>
        public override void CancelSettings()
        {
            if (CopySystemSettings.HasChanges())
                UpdateSettingsValues(ConfigurationService.Configuration.SystemSettings, CopySystemSettings);
        }

        #endregion

        #region Bindable Properties

        public string DeviceName
        {
            get
            {
                return CopySystemSettings.Unit_Description;
            }
            set
            {
                // Only the first failing check records an error: a 31-character name gets the
                // length error even if it also contains a quote, while A"B gets the value error.
                // The value is stored and announced in every case, so an invalid name stays in the
                // copy with its error attached.
                if (value.Length > 30)
                {
                    AddError(string.Format(LocalStrings.Error_InvalidDeviceNameLength, LocalStrings.Settings_General_DeviceName), "DeviceName");
                }
                else if (value.Contains("\""))
                {
                    AddError(string.Format(LocalStrings.Error_InvalidDeviceNameValue, LocalStrings.Settings_General_DeviceName), "DeviceName");
                }
                else
                {
                    RemoveError("DeviceName");
                }

                CopySystemSettings.Unit_Description = value;
                RaisePropertyChanged("DeviceName");
            }
        }

        public PresetEasing Preset_Easing
        {
            get
            {
                return CopySystemSettings.Preset_Easing;
            }
            set
            {
                CopySystemSettings.Preset_Easing = value;
                RaisePropertyChanged("Preset_Easing");
            }
        }

        public bool? FactoryResetSucceeded
        {
            get
            {
                return _factoryResetSucceeded;
            }
            set
            {
                _factoryResetSucceeded = value;
                RaisePropertyChanged("FactoryResetSucceeded");
            }
        }

        public bool IsResetEnabled
        {
            get
            {
                return _isResetEnabled;
            }
            set
            {
                _isResetEnabled = value;
                RaisePropertyChanged("IsResetEnabled");
            }
        } 

        #endregion

        #region Commands

        /// <summary>
        /// The attribute exposes this method as the FactoryReset command, with
        /// CanExecuteFactoryReset as its can-execute check.
        /// </summary>
        [MvxCommand("FactoryReset", "CanExecuteFactoryReset")]
        public async Task FactoryReset()
        {
            UsageReporting.ReportUsage("Settings_FactoryReset", "");

            FactoryResetDialogViewModel frModel;
            frModel = ObjectCreator.CreateAndStart<FactoryResetDialogViewModel>(null);
            
            // Only the Reset button goes on; any other result ends the command with no reset and
            // no finishing report.
            if(await InteractionService.ShowDialogAsync<FactoryResetDialogButtons>(frModel) == FactoryResetDialogButtons.Reset)
            {
                try{
                    using(ProgressDialogViewModel progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null))
                    {
                        progressDialog.Title = "Device Factory Resetting";
                        progressDialog.Message = "Please wait...\n" +
                                                        "\nDevice: " + DeviceManagerService.DeviceContext.Device.Connection.Name +
                                                        "\nUsername: " + DeviceManagerService.DeviceContext.Device.LoggedInUser;
                        InteractionService.ShowProgressDialog(progressDialog);

                        // Cleared before the device call so bindings see a running reset rather
                        // than an earlier result.
                        FactoryResetSucceeded = null;

                        await DeviceManagerService.FactoryResetAsync(frModel.ShouldResetSettings, frModel.ShouldResetPresets, frModel.ShouldResetPlaylists, frModel.ShouldResetIPStreams);

                        // The local configuration is replaced by a blank one, which is then handed
                        // to the device manager to load, so later pages do not show pre-reset
                        // values.
                        await ConfigurationService.LoadBlankAsync();
                        await DeviceManagerService.LoadConfigurationAsync(ConfigurationService.Configuration);

                        FactoryResetSucceeded = true;

                        ShowViewModel<HomePageViewModel>();
                    }
                }
                catch
                {
                    // Any exception, including one from navigation after the flag was set to true,
                    // turns the flag to false.
                    FactoryResetSucceeded = false;
                }
                finally
                {
                    // Reports the flag as True or False text, or null when it has no value.
                    UsageReporting.ReportUsage("Settings_FactoryReset_Finished", FactoryResetSucceeded.HasValue ? FactoryResetSucceeded.Value.ToString() : null);
                }
            }
        }

        public bool CanExecuteFactoryReset
        {
            get
            {
                return DeviceManagerService.DeviceContext.CanFactoryResetAsync;
            }
        }

        #endregion
    }
}
