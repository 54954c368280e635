/*
 * Home page view model that exposes the recent configuration files and the device connection state
 * to the view as commands. Start subscribes to the shared device context's PropertyChanged and
 * creates the CORIOdiscoverViewModel, and OnNavigatingFrom undoes both, so Start has to run before
 * the page is left. Each command hands its work to DeviceManagerService, ConfigurationService or
 * an InteractionService dialog. Each CanExecute property reads a flag from the same device
 * context. Loading from the file picker or from the recent list both go through LoadConfiguration,
 * which ends by navigating to the landing page for the current user role. Most commands catch and
 * discard any exception.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ObsaLix.Core.ViewModels.CORIOdiscover;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using System.Threading.Tasks;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels
{
	/// <summary>
	/// Home Page ViewModel.
	/// </summary>
	public class HomePageViewModel : BasePageViewModel
	{
        #region Properties

        /// <summary>
        /// Gets the recent files.
        /// </summary>
        /// <value>The recent files.</value>
        public RecentFilesCollection RecentFiles
        {
            // Read through on every access rather than stored, so the binding always sees the list
            // held in the application settings.
            get { return Application.ApplicationSettings.RecentFiles; }
        }

        /// <summary>
        /// Null until Start runs; disposed in OnNavigatingFrom.
        /// </summary>
        public CORIOdiscoverViewModel CORIOdiscoverViewModel
        {
            get;
            set;
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HomePageViewModel"/> class.
        /// </summary>
        public HomePageViewModel() : base()
		{
		}

        /// <summary>
        /// Start and take control of the current page.
        /// </summary>
        public override void Start()
        {
            // Removed again in OnNavigatingFrom; without that, the device context would keep
            // invoking this handler after the page is left.
            this.DeviceManagerService.DeviceContext.PropertyChanged += this.DeviceContext_PropertyChanged;

            // No creation parameters are passed.
            this.CORIOdiscoverViewModel = ObjectCreator.CreateAndStart<CORIOdiscoverViewModel>(null);
        }

        /// <summary>
        /// ViewModel is navigating from this page.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            // Must match the subscription made in Start.
            this.DeviceManagerService.DeviceContext.PropertyChanged -= this.DeviceContext_PropertyChanged;

            // Deselect
            this.SelectedRecentFile = null;

            // Clean presenter
            this.CORIOdiscoverService.CORIOdiscoverDeviceManager.StopDeviceManagement();

            // Clean ViewModel
            this.CORIOdiscoverViewModel.Dispose();
        }

        #endregion

        #region View Binding

        void DeviceContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any device context change re-raises every property, which is how the CanExecute
            // properties below get re-read by the view.
            this.RaiseAllPropertiesChanged();
        }


        /// <summary>
        /// Set by the view's selection, read by LoadRecentFile, and cleared when navigating away.
        /// </summary>
        public RecentConfiguration SelectedRecentFile { get; set; }

        #endregion

        #region Commands

        [MvvmCross.Core.ViewModels.MvxCommand("Connect", "CanExecuteConnect")]
        public async Task Connect()
        {
            try
            {
                // The login dialog opens with the host of the last connection already filled in.
                var dialog = ObjectCreator.CreateAndStart<LoginToDeviceDialogViewModel>(new { host = this.Application.ApplicationSettings.DeviceLastConnectTo });

                // Invite the user to fill required connection information
                await this.InteractionService.ShowDialogAsync<LoginToDeviceDialogButtons>(dialog);
                // The connect dialog opens only on Login, taking the host and username the user
                // entered; any other result ends the command without a connection attempt.
                if (dialog.Result == LoginToDeviceDialogButtons.Login)
                {
                    var connectToDeviceDialog = ObjectCreator.CreateAndStart<ConnectToDeviceDialogViewModel>(new { host = dialog.Host, username = dialog.Username });

                    await this.InteractionService.ShowDialogAsync<ConnectToDeviceDialogButtons>(connectToDeviceDialog);
                }

                dialog = null;
            }
            catch (Exception)
            {
            }
        }

        public bool CanExecuteConnect
        {
            get { return this.DeviceManagerService.DeviceContext.CanConnectAsync; }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("Disconnect", "CanExecuteDisconnect")]
        public async Task Disconnect()
        {
            // Reported before the try block, so this runs even if the disconnect later fails.
            this.UsageReporting.ReportUsage("Home_DisconnectFromDevice", this.DeviceManagerService.DeviceContext.Device.Connection.Name);	

            try
            {
                // The using block disposes the progress dialog once DisconnectAsync finishes or
                // throws.
                using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null))
                {
                    progressDialog.Title = "Disconnecting from your device";
                    progressDialog.Message = "Please wait while we disconnect\nfrom your device\n\nHost: " + this.DeviceManagerService.DeviceContext.Device.Connection.Name + "\nUsername: " + this.DeviceManagerService.DeviceContext.Device.LoggedInUser;
                    this.InteractionService.ShowProgressDialog(progressDialog);

                    progressDialog.Status = "Disconnecting...";
                    await this.DeviceManagerService.DisconnectAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }

        public bool CanExecuteDisconnect
        {
            get { return this.DeviceManagerService.DeviceContext.CanDisconnectAsync; }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("Pull", "CanExecutePull")]
        public async Task Pull()
        {
            this.UsageReporting.ReportUsage("Home_PullFromDevice", this.DeviceManagerService.DeviceContext.Device.Connection.Name);

            try
            {
                await this.DeviceManagerService.PullAsync();
                // Navigation happens only after the pull completes; a failed pull skips it through
                // the catch.
                this.ShowViewModel(this.ProductService.GetLandingPageForUserRole(this.ConfigurationService.Configuration.Security.CurrentUserRole));
            }
            catch (Exception)
            {
            }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("PullRepeat", "CanExecutePull")]
        public async Task PullRepeat()
        {
            try
            {
                // Busy is set before the loop, and the finally block clears it however the loop
                // ends.
                this.Messenger?.Publish<IsBusyChangedMesssage>(new IsBusyChangedMesssage(this, true));

                int count = 0;
                // go into infinite loop
                while (true)
                {
                    await this.DeviceManagerService.PullAsync();

                    // The count is incremented before it is traced, so the first trace reads 1.
                    Mvx.TaggedTrace("pr", $"pull count = {++count}");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Messenger?.Publish<IsBusyChangedMesssage>(new IsBusyChangedMesssage(this, false));
            }
        }


        /// <summary>
        /// Shared by both Pull and PullRepeat.
        /// </summary>
        public bool CanExecutePull
        {
            get { return this.DeviceManagerService.DeviceContext.CanPullAsync; }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("Cancel", "CanExecuteCancel")]
        public async Task Cancel()
        {
            // There is no try block here, so a failure from CancelAsync reaches the caller.
            await this.DeviceManagerService.CancelAsync();
        }

        public bool CanExecuteCancel
        {
            get { return this.DeviceManagerService.DeviceContext.CanCancelAsync; }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("ConfigurationLoad", null)]
        public async Task ConfigurationLoad()
        {
            this.UsageReporting.ReportUsage("Home_ConfigurationLoad", "");

            try
            {
                string filename = "";
                // The filename is filled through ref only when the picker returns true; the filter
                // accepts .cmc and .cvc files.
                if (this.InteractionService.TrySelectSingleFileLoad(ref filename, "", "Select ObsaLix configuration file to load.", "ObsaLix Configuration (*.cmc;*.cvc)|*.cmc;*.cvc"))
                {
                    await this.LoadConfiguration(filename);
                    // Reported only after a successful load, because a throw from
                    // LoadConfiguration jumps to the catch.
                    this.UsageReporting.ReportUsage("Home_ConfigurationLoad_Loaded", filename);
                }

                filename = null;
            }
            catch (Exception)
            {
            }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("LoadRecentFile", null)]
        public async Task LoadRecentFile()
        {
            try
            {
                var recentConfiguration = this.SelectedRecentFile;
                this.UsageReporting.ReportUsage("Home_RecentFileLoad", recentConfiguration?.FilePath);

                if (recentConfiguration != null)
                {
                    // The file store is resolved from the Mvx container on each call, and
                    // existence is checked before any load is attempted.
                    if (Mvx.Resolve<IFileStore>().FileExists(recentConfiguration.FilePath))
                    {
                        await this.LoadConfiguration(recentConfiguration.FilePath);
                        this.UsageReporting.ReportUsage("Home_RecentFileLoad_Loaded", recentConfiguration.FilePath);
                    }
                    else
                    {
                        this.UsageReporting.ReportUsage("Home_RecentFileLoad_Removed", recentConfiguration.FilePath);

                        // A missing file is dropped from the recent list, and both properties are
                        // raised so the view drops the entry and its selection.
                        this.RecentFiles.Remove(recentConfiguration);
                        this.RaisePropertyChanged("RecentFiles");
                        this.RaisePropertyChanged("SelectedRecentFile");
                    }
                }

                recentConfiguration = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Used by ConfigurationLoad and LoadRecentFile. The order matters: the configuration
        /// service reads the file first, the device manager then receives the configuration that
        /// was read, and navigation comes last. Exceptions propagate to the caller's catch after
        /// the progress dialog is disposed.
        /// </summary>
        private async Task LoadConfiguration(string filename)
        {
            using (var dialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null))
            {
                dialog.Title = "Loading Configuration";
                dialog.Message = "Please wait while we read\nyour configuration from the file.";
                this.InteractionService.ShowProgressDialog(dialog);

                await this.ConfigurationService.LoadAsync(filename);
                await this.DeviceManagerService.LoadConfigurationAsync(this.ConfigurationService.Configuration);
                this.ShowViewModel(this.ProductService.GetLandingPageForUserRole(this.ConfigurationService.Configuration.Security.CurrentUserRole));
            }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("ConfigurationNew", null)]
        public void ConfigurationNew()
        {
            this.UsageReporting.ReportUsage("Home_ShowConfigurationEditor", "");

            // Opens the editor without passing any configuration.
            this.ShowViewModel<ConfigurationEditor.ConfigurationEditorPageViewModel>();
        }

        #endregion
    }
}
