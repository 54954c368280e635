/*
 * Runs a device dashboard page that hosts four child view models for storyboards, properties,
 * regions and outputs, which Start creates. Navigating to the page subscribes to device context
 * changes, stops undo history capture, and switches the device to immediate execution mode. Before
 * that switch it may ask for a full sync, and after it the configuration is pushed. Navigating
 * away unsubscribes, disposes the children and puts the device back into synchronised mode. Two
 * commands save the configuration to a local file or save the live configuration on the device,
 * each behind a progress dialog. Start must have run before navigating away, because the children
 * are disposed there without null checks.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.ViewModels.Dashboard;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.MWP.Dashboard;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.ViewModels
{
    public class MWPDashboardPageViewModel : BasePageViewModel, IDashboardPageViewModel
    {
        #region Fields

        #endregion Fields

        #region Properties

        [MvxInject]
        public IPresetProvider PresetProvider { get; set; }

        public MWPStoryboardsViewModel StoryBoardsViewModel { get; private set; }

        public MWPPropertiesViewModel PropertiesViewModel { get; private set; }

        public MWPRegionsViewModel RegionsViewModel { get; private set; }

        public MWPOutputsViewModel OutputsViewModel { get; private set; }
        #endregion Properties

        #region Constructors

        public MWPDashboardPageViewModel()
        {
        }

        #endregion Constructors

        #region Methods
        public override void Start()
        {
            // The storyboard view model receives the canvas selected at the moment Start runs;
            // later selection changes are not passed in here.
            StoryBoardsViewModel = ObjectCreator.CreateAndStart<MWPStoryboardsViewModel>(new { canvas = ConfigurationService.Configuration.SelectionState.SelectedCanvas });

            PropertiesViewModel = ObjectCreator.CreateAndStart<MWPPropertiesViewModel>();

            RegionsViewModel = ObjectCreator.CreateAndStart<MWPRegionsViewModel>();

            OutputsViewModel = ObjectCreator.CreateAndStart<MWPOutputsViewModel>();
        }

        protected override void OnNavigatingTo()
        {
            base.OnNavigatingTo();

            // This subscription is removed again in OnNavigatingFrom, so the page stops reacting
            // to a device context it is no longer showing.
            DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;

            ConfigurationService.Configuration.IsCapturingUndoHistory = false;

            // Forget lets navigation finish without waiting for the sync prompt and the push;
            // cancellation is handled inside by going back to the home page.
            EnableImmediateModeAsync().Forget();
        }

        protected override void OnNavigatingFrom()
        {
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;

            // Each child is disposed and nulled; Start builds fresh instances the next time the
            // page starts.
            StoryBoardsViewModel.Dispose();
            StoryBoardsViewModel = null;

            PropertiesViewModel.Dispose();
            PropertiesViewModel = null;

            RegionsViewModel.Dispose();
            RegionsViewModel = null;

            OutputsViewModel.Dispose();
            OutputsViewModel = null;

            // Also not awaited; the mode switch itself happens synchronously inside the call.
            DisableImmediateModeAsync().Forget();
        }

        private void DeviceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any device context change refreshes every binding, including
            // CanExecuteSaveLiveConfig, which reads straight from the device context.
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The sync check runs first, so refusing it throws before the execution mode is touched
        /// and the device keeps its previous mode. Immediate mode is then set before the push.
        /// </summary>
        public async Task EnableImmediateModeAsync()
        {
            try
            {
                await CheckFullSyncRequiredAsync();

                DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Immediate;

                await TakeAsync();
            }
            catch (OperationCanceledException)
            {
                // User cancelled
                ShowViewModel<HomePageViewModel>();
            }
        }

        public Task DisableImmediateModeAsync()
        {
            // Back to changes only being applied on push or edit
            DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Synchronised;

            // Returns an already completed task so the method fits the same awaitable pattern as
            // EnableImmediateModeAsync.
            return Task.FromResult<object>(null);
        }

        private async Task CheckFullSyncRequiredAsync()
        {
            // The conditions short-circuit, so the dialog appears only when the connection is open
            // and a full sync is required; otherwise the method returns without asking. Any answer
            // other than Affirmative cancels.
            if (
                    DeviceManagerService.DeviceContext.Device.Connection.State == ConnectionState.Open
                    && DeviceManagerService.DeviceContext.Device.SynchronizationMode == SynchronizationMode.FullSyncRequired
                    && await InteractionService.ShowMessageDialogAsync(
                        "Full Synchronization Required!",
                        "Before we can continue in Immediate Mode we need to\nsynchronize the active configuration with your device.",
                        MessageDialogOptions.AffirmativeAndNegative,
                        new DialogSettings
                        {
                            AffirmativeButtonText = "Yes, send configuration now",
                            NegativeButtonText = "No, not yet"
                        }) != MessageDialogButtons.Affirmative
                )
            {
                // Caught in EnableImmediateModeAsync, which then navigates to the home page.
                throw new OperationCanceledException();
            }
        }

        private async Task TakeAsync()
        {
            // Any failure of the push is swallowed, so immediate mode stays set and no error is
            // shown; the using block still disposes the progress dialog.
            try
            {
                // As we are going to take control of the device,
                // we can go ahead and push immediately.
                using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                {
                    progressDialog.Title = "Sending Configuration";
                    progressDialog.Message =
                        "Please wait while we send\nthe Configuration to your Device";
                    InteractionService.ShowProgressDialog(progressDialog);

                    await DeviceManagerService.PushAsync();
                }
            }
            catch
            {
            }
        }

        [MvxCommand("SaveConfiguration")]
        public async Task SaveConfiguration()
        {
            {
                UsageReporting.ReportUsage("MWP_Dashboard_SaveConfiguration");

                var configuration = ConfigurationService.Configuration;
                var fileName = configuration.FileName;
                var fileExtension = ProductService.Product.FileExtension;

                // With no saved file name, a default is built from the configuration name, e.g.
                // name "Show" and extension "cfg" give "Show.cfg".
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = $"{configuration.Name}.{fileExtension}";
                }

                // The ref argument lets the dialog replace fileName with the user's choice; a
                // false result means the user cancelled and nothing is changed.
                if (InteractionService.TrySelectSingleFileSave(ref fileName, "", "Select file name to locally save the configuration.", "Configuration (*." + fileExtension + ")|*." + fileExtension))
                {
                    // The file name is stored before the save is attempted, so it remains set even
                    // if SaveAsync fails.
                    configuration.FileName = fileName;

                    var shortFileName =
                        MvvmCross.Platform.Mvx.Resolve<IFileStore>().FileName(fileName);

                    // An empty short name keeps the existing configuration name.
                    configuration.Name = !string.IsNullOrEmpty(shortFileName)
                        ? shortFileName
                        : configuration.Name;

                    // The exception is kept so the error dialog opens only after the using block
                    // has disposed the progress dialog.
                    Exception exception = null;

                    try
                    {
                        // ReSharper disable once AccessToModifiedClosure
                        using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                        {
                            progressDialog.Title = "Save Configuration";
                            progressDialog.Message = "Please wait while we save your\nconfiguration to a local file.";
                            progressDialog.Status = "Saving...";

                            InteractionService.ShowProgressDialog(progressDialog);

                            await ConfigurationService.SaveAsync(fileName);

                            // The recent-files entry and the success report are only reached when
                            // SaveAsync completes without throwing.
                            Application.ApplicationSettings.RecentFiles.Add(new RecentConfiguration(
                                configuration.SystemSettings.Model_Name,
                                configuration.Name,
                                fileName,
                                DateTime.Now));
                            UsageReporting.ReportUsage("MWP_Dashboard_SaveConfiguration_Saved", fileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }

                    if (exception != null)
                    {
                        await InteractionService.ShowMessageDialogAsync(
                            "Save Configuration",
                            $"We were unable to save the file.\n\n{exception.Message}\n\nPlease correct the problem and try again or save as another filename.",
                            MessageDialogOptions.Affirmative,
                            new DialogSettings
                            {
                                AffirmativeButtonText = "Dismiss"
                            });
                        // The failure report carries the quoted file name and exception message as
                        // a single comma-separated string.
                        UsageReporting.ReportUsage("MWP_Dashboard_SaveConfiguration_Saved_Failed",
                            $"\"{fileName}\", \"{exception.Message}\"");

                    }
                }
            }
        }

        [MvxCommand("SaveLiveConfig", "CanExecuteSaveLiveConfig")]
        public async Task SaveLiveConfig()
        {
            {
                UsageReporting.ReportUsage("MWP_Dashboard_SaveLiveConfig");
                // Any exception in the prompt or in the three save steps is swallowed: a failing
                // step skips the later steps and the Finished report, and no message is shown.
                try
                {
                    if (await InteractionService.ShowMessageDialogAsync(
                        "Save Live Configuration on your device",
                        "You are about to replace the currently saved configuration.\n\nNOTE: Saving will allow us to reload your configuration when the device starts up.\n\nDo you want to continue and save the live configuration?",
                        MessageDialogOptions.AffirmativeAndNegative,
                        new DialogSettings
                        {
                            AffirmativeButtonText = "Yes, save live configuration",
                            NegativeButtonText = "No, not yet"
                        }) == MessageDialogButtons.Affirmative)
                    {
                        using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                        {
                            progressDialog.Title = "Saving the Live Configuration";
                            progressDialog.Message = "Please wait while we save the live configuration\non your device.";
                            progressDialog.Status = "Saving...";

                            InteractionService.ShowProgressDialog(progressDialog);

                            // The order is live configuration first, then resources, then the
                            // front panel.
                            await DeviceManagerService.SaveLiveConfig();
                            await DeviceManagerService.DeviceContext.SaveResourcesAsync();
                            await DeviceManagerService.DeviceContext.SaveFrontPanelAsync();
                        }

                        UsageReporting.ReportUsage("MWP_Dashboard_SaveLiveConfig_Finished");
                    }
                    else
                    {
                        UsageReporting.ReportUsage("MWP_Dashboard_SaveLiveConfig_Cancelled");
                    }
                }
                catch
                {
                }
            }
        }

        public bool CanExecuteSaveLiveConfig
        {
            // Gates the SaveLiveConfig command; it is re-read when the device context raises
            // PropertyChanged and this page re-raises all its properties.
            get { return DeviceManagerService.DeviceContext.CanSaveLiveConfigAsync; }
        }

        #endregion Methods
    }
}
