/*
 * Drives the wall editor page. Start builds one VideoWallViewModel per configured canvas. The
 * navigation hooks turn undo capture on while the page is shown, keep CurrentVideoWall in step
 * with the shared selection state, and tear the walls down on leaving. CurrentVideoWall's setter
 * hands NavigatingFrom and NavigatingTo between walls and writes the selected index back to the
 * configuration. The commands push the configuration to the device, save it to a local file, ask
 * the device to keep its live configuration, or open preset management, and all of them report
 * usage.
 */
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.ViewModels
{
    public class WallEditorPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Backing field for CurrentVideoWall; null before the page is navigated to and again after
        /// it is left.
        /// </summary>
        private VideoWallViewModel _currentVideoWall;

        /// <summary>
        /// Read straight from the device context; DeviceContext_PropertyChanged makes bindings
        /// re-read it when that context changes.
        /// </summary>
        public bool IsImmediateModeAvailable
        {
            get { return DeviceManagerService.DeviceContext.IsImmediateModeAvailable; }
        }

        #region Constructor - Initialize & Start Used

        /// <summary>
        /// Builds the walls in the configuration's canvas order. The canvas Number is one-based and
        /// the wall index zero-based, so canvas 1 becomes index 0. OnNavigatingTo indexes
        /// VideoWalls, so this has to run first.
        /// </summary>
        public override void Start()
        {
            foreach (var videoWall in ConfigurationService.Configuration.Canvases)
            {
                VideoWalls.Add(ObjectCreator.CreateAndStart<VideoWallViewModel>(new { videoWallIndex = videoWall.Number - 1 }));
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Undo capture and both handlers are set up before CurrentVideoWall is assigned, so the
        /// wall's NavigatingTo and the index write-back happen with capture already on. The
        /// indexing below needs SelectedVideoWallIndex to lie within VideoWalls.
        /// </summary>
        protected override void OnNavigatingTo()
        {
            ConfigurationService.Configuration.IsCapturingUndoHistory = true;
            // Revision 0 files no undo step, so the edits made here start a new revision.
            ConfigurationService.Configuration.IncrementRevision();
            ConfigurationService.Configuration.SelectionState.PropertyChanged += SelectionState_PropertyChanged;
            DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;
            CurrentVideoWall = VideoWalls[ConfigurationService.Configuration.SelectionState.SelectedVideoWallIndex];
            // OnNavigatingFrom leaves a synchronised device in ImmediatePaused. Here the new
            // current wall is asked to enable immediate mode, and the returned task is not
            // awaited.
            if (DeviceManagerService.DeviceContext.Device.ChangeExecutionMode == ChangeExecutionMode.ImmediatePaused)
            {
                CurrentVideoWall.EnableImmediateModeAsync();
            }
        }

        /// <summary>
        /// Only a change of SelectedVideoWallIndex moves the editor to another wall; other
        /// selection properties are ignored.
        /// </summary>
        private void SelectionState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedVideoWallIndex":
                    CurrentVideoWall = VideoWalls[ConfigurationService.Configuration.SelectionState.SelectedVideoWallIndex];
                    break;
            }
        }

        /// <summary>
        /// Re-raises every property, so bindings re-read IsImmediateModeAvailable, CanExecuteTake
        /// and CanExecuteSaveLiveConfig, which all read the device context.
        /// </summary>
        private void DeviceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Both handlers are detached before VideoWalls is cleared and set to null; otherwise a
        /// later SelectedVideoWallIndex change would index a null collection. Setting
        /// CurrentVideoWall to null before the loop gives the current wall its NavigatingFrom
        /// before it is disposed.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            ConfigurationService.Configuration.IsCapturingUndoHistory = false;
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
            ConfigurationService.Configuration.SelectionState.PropertyChanged -= SelectionState_PropertyChanged;
            CurrentVideoWall = null;
            foreach (var videoWall in VideoWalls)
            {
                videoWall.Dispose();
            }
            VideoWalls.Clear();
            VideoWalls = null;
            // A synchronised device is put back to ImmediatePaused on leaving, which
            // OnNavigatingTo checks on the next visit.
            if (DeviceManagerService.DeviceContext.Device.ChangeExecutionMode == ChangeExecutionMode.Synchronised)
            {
                DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.ImmediatePaused;
            }
        }

        /// <summary>
        /// Assigning the wall that is already current does nothing. Otherwise the old wall gets
        /// NavigatingFrom before the new one gets NavigatingTo. The new wall's index is then stored
        /// in SelectionState; a null value skips that store but is still reported. Because
        /// _currentVideoWall is assigned before the index is written, a handler that re-enters this
        /// setter with the same wall stops at the equality check.
        /// </summary>
        public VideoWallViewModel CurrentVideoWall
        {
            get { return _currentVideoWall; }
            set
            {
                if (value == _currentVideoWall)
                    return;

                if (_currentVideoWall != null)
                    _currentVideoWall.NavigatingFrom();
                _currentVideoWall = value;
                if (_currentVideoWall != null)
                    _currentVideoWall.NavigatingTo();

                if (_currentVideoWall != null)
                {
                    ConfigurationService.Configuration.SelectionState.SelectedVideoWallIndex = _currentVideoWall.VideoWallIndex;
                }

                UsageReporting.ReportUsage("WallEditor_CurrentVideoWall", _currentVideoWall?.ToString());

                this.RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Filled by Start and emptied and set to null in OnNavigatingFrom; the setter raises a
        /// change notification so bindings pick up a replaced collection.
        /// </summary>
        private ObservableCollection<VideoWallViewModel> _videoWalls = new ObservableCollection<VideoWallViewModel>();
        public ObservableCollection<VideoWallViewModel> VideoWalls
        {
            get { return _videoWalls; }
            set
            {
                _videoWalls = value;
                RaisePropertyChanged("VideoWalls");
            }
        }
        #endregion

        #region Commands (Take)

        /// <summary>
        /// Push the configuration to the connected device
        /// </summary>
        [MvxCommand("Take", "CanExecuteTake")]
        public async Task Take()
        {
            // PushAsync is awaited inside the using block, so the progress dialog is disposed only
            // after the push finishes or throws.
            try
            {
                UsageReporting.ReportUsage("WallEditor_Take", "");
                using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                {
                    progressDialog.Title = "Sending Configuration";
                    progressDialog.Message = "Please wait while we send\nthe configuration to your device";
                    InteractionService.ShowProgressDialog(progressDialog);
                    await DeviceManagerService.PushAsync();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the device context; refreshed through DeviceContext_PropertyChanged.
        /// </summary>
        public bool CanExecuteTake
        {
            get { return DeviceManagerService.DeviceContext.CanPushAsync; }
        }

        #endregion

        #region Commands (SaveConfiguration)

        /// <summary>
        /// Save the wall configuration locally
        /// </summary>
        [MvxCommand("SaveConfiguration")]
        public async Task SaveConfiguration()
        {
            UsageReporting.ReportUsage("WallEditor_SaveConfiguration", "");

            CORIOmaster configuration = ConfigurationService.Configuration;

            var filename = configuration.FileName;
            var extension = ProductService.Product.FileExtension;

            // With no stored file name, the suggested name is built from the configuration name:
            // Name "Lobby" and extension "ext" give "Lobby.ext".
            if (String.IsNullOrEmpty(filename))
            {
                filename = configuration.Name + "." + extension;
            }
            // The dialog can replace filename through ref. When it returns false, nothing is
            // changed or saved. The filter limits the choice to the product's extension.
            if (InteractionService.TrySelectSingleFileSave(ref filename, "", "Select file name to locally save the configuration.", "Configuration (*." + extension + ")|*." + extension))
            {
                // FileName and Name are set before SaveAsync runs, and they stay set if it throws.
                configuration.FileName = filename;

                var fileStore = Mvx.Resolve<IFileStore>();
                var name = fileStore.FileName(filename, false);
                // An empty name from the file store keeps the existing configuration name.
                configuration.Name = String.IsNullOrEmpty(name) ? configuration.Name : name;

                try
                {
                    using (var writeProgress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                    {
                        writeProgress.Title = "Save Configuration";
                        writeProgress.Message = "Please wait while we save your\nconfiguration to a local file.";
                        writeProgress.Status = "Saving...";
                        InteractionService.ShowProgressDialog(writeProgress);
                        // The recent-files entry and the success report below are reached only if
                        // SaveAsync completes without throwing.
                        await ConfigurationService.SaveAsync(filename);

                        // Update the recent files list
                        Application.ApplicationSettings.RecentFiles.Add(new RecentConfiguration(configuration.SystemSettings.Model_Name, configuration.Name, filename, DateTime.Now));

                        UsageReporting.ReportUsage("WallEditor_SaveConfiguration_Saved", filename);
                    }
                }
                catch (Exception loadEx)
                {
                    await InteractionService.ShowMessageDialogAsync("Save Configuration", "We were unable to save the file.\n\n" + loadEx.Message + "\n\nPlease correct the problem and try again or save as another filename.", MessageDialogOptions.Affirmative, new DialogSettings() { AffirmativeButtonText = "Dismiss" });

                    // The report wraps both parts in quotes: file a.ext with message Denied gives
                    // "a.ext", "Denied" with the quote marks included.
                    UsageReporting.ReportUsage("WallEditor_SaveConfiguration_Saved_Failed", "\"" + filename + "\", \"" + loadEx.Message + "\"");
                }
            }
        }

        #endregion

        #region Command SaveLiveConfig

        /// <summary>
        /// Asks the connected device to save its live configuration
        /// </summary>
        [MvxCommand("SaveLiveConfig", "CanExecuteSaveLiveConfig")]
        public async Task SaveLiveConfig()
        {
            UsageReporting.ReportUsage("VideoWall_SaveLiveConfig", "");
            try
            {
                var result = await InteractionService.ShowMessageDialogAsync("Save Live Configuration on your device",
                                                                             "You are about to replace the currently Saved Configuration.\n\nNOTE: Saving will allow us to reload your Configuration when the device starts up.\n\nDo you want to continue and save the Live Configuration?",
                                                                                MessageDialogOptions.AffirmativeAndNegative,
                                                                                new DialogSettings() { AffirmativeButtonText = "Yes, save Live Configuration", NegativeButtonText = "No, not yet" });
                // Any result other than Affirmative, including the negative button, is reported as
                // a cancellation.
                if (result == MessageDialogButtons.Affirmative)
                {
                    using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                    {
                        progressDialog.Title = "Saving the Live Configuration";
                        progressDialog.Message = "Please wait while the live configuration\nis saved on your device.";
                        progressDialog.Status = "Saving...";
                        InteractionService.ShowProgressDialog(progressDialog);
                            // The three device calls run one after another. If one throws, the
                            // later calls and the finished report are skipped.
                            await DeviceManagerService.SaveLiveConfig();
                        await DeviceManagerService.DeviceContext.SaveResourcesAsync();
                        await DeviceManagerService.DeviceContext.SaveFrontPanelAsync();
                        
                    }
                    UsageReporting.ReportUsage("VideoWall_SaveLiveConfig_Finished", "");
                }
                else
                {
                    UsageReporting.ReportUsage("VideoWall_SaveLiveConfig_Cancelled", "");
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Mirrors the device context; refreshed through DeviceContext_PropertyChanged.
        /// </summary>
        public bool CanExecuteSaveLiveConfig
        {
            get { return DeviceManagerService.DeviceContext.CanSaveLiveConfigAsync; }
        }

        #endregion

        /// <summary>
        /// Reports usage, then navigates to the preset management view model.
        /// </summary>
        [MvxCommand("PresetManagement")]
        public void PresetManagement()
        {
            UsageReporting.ReportUsage("WallEditor_ShowPresetManagement", "");
            ShowViewModel<PresetManagmentViewModel>();
        }
    }
}
