/*
 * Builds one dashboard view model per configured canvas, keeps an aggregate cut-all-to-black flag
 * in step with the canvases, and switches the device between immediate execution and the mode it
 * had before. Start creates the audio properties and the per-canvas dashboards and subscribes to
 * each canvas. OnNavigatingTo selects a dashboard from the saved index and records the device's
 * execution mode. OnNavigatingFrom restores that mode, then unsubscribes, disposes and drops the
 * child view models. Enabling immediate mode may ask the user to confirm a configuration push
 * before the device mode changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Audio;
using ObsaLix.Core.ViewModels.Dashboard;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using System.Threading.Tasks;
using System.ComponentModel;
using ObsaLix.Core.Services;
using Action = System.Action;

namespace ObsaLix.Core.ViewModels
{
    public class DashboardPageViewModel : BasePageViewModel, IDashboardPageViewModel
    {
        public AudioPropertiesViewModel AudioPropertiesViewModel { get; set; }

        /// <summary>
        /// True only while ToggleCutAllToBlack writes every canvas, so each per-canvas change does
        /// not recompute the aggregate mid-loop.
        /// </summary>
        private bool _ignoreIsCutToBlackUpdate;

        public override void Start()
        {
            AudioPropertiesViewModel = ObjectCreator.CreateAndStart<AudioPropertiesViewModel>();

            foreach (var canvas in ConfigurationService.Configuration.Canvases)
            {
                // Canvas numbers are treated as one-based, so canvas 3 is created with index 2.
                var dashboardViewModel = ObjectCreator.CreateAndStart<DashboardViewModel>(new { index = canvas.Number - 1 });
                // The handler is attached to the canvas rather than the dashboard, and
                // OnNavigatingFrom removes it before disposal.
                dashboardViewModel.Canvas.PropertyChanged += Dvm_PropertyChanged;
                DashboardViewModels.Add(dashboardViewModel);
            }

            // Sets the aggregate from the configuration before any canvas change has been
            // observed.
            DeduceCanvasCutAllToBlack();
        }

        void Dvm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CutToBlack changes matter; any other property name falls through with no
            // effect.
            switch(e.PropertyName)
            {
                case "CutToBlack":
                    // Skipped during a toggle, because the aggregate was already set to the target
                    // value before the canvases were written.
                    if (_ignoreIsCutToBlackUpdate)
                        return;

                    DeduceCanvasCutAllToBlack();
                    break;
            }
        }

        private void DeduceCanvasCutAllToBlack()
        {
            // True only when every canvas is On; with no canvases, All returns true.
            IsCutAllToBlack = ConfigurationService.Configuration.Canvases.All(c => c.CutToBlack == CutToBlack.On);
        }

        protected override void OnNavigatingTo()
        {
            // The saved index picks a dashboard by position in the list Start filled in
            // configuration order; an index outside the list throws.
            SelectedDashboardViewModel = DashboardViewModels[ConfigurationService.Configuration.SelectionState.SelectedVideoWallIndex];

            // Captured before immediate mode can overwrite it, so DisableImmediateModeAsync can
            // put it back.
            _currentChangeExecutionMode = DeviceManagerService.DeviceContext.Device.ChangeExecutionMode;

            // Not awaited, so navigation completes without waiting for the sync dialog or the
            // push.
            if (IsInImmediateMode)
                EnableImmediateModeAsync().Forget();
        }

        protected override void OnNavigatingFrom()
        {
            // Restores the device mode before the children are torn down.
            DisableImmediateModeAsync().Forget();

            SelectedDashboardViewModel = null;

            // Each handler is removed before its dashboard is disposed, so the canvas no longer
            // calls back into this page.
            foreach (var dvm in DashboardViewModels)
            {
                dvm.Canvas.PropertyChanged -= Dvm_PropertyChanged;
                dvm.Dispose();
            }

            DashboardViewModels.Clear();
            DashboardViewModels = null;

            AudioPropertiesViewModel.Dispose();
            AudioPropertiesViewModel = null;
        }

        private DashboardViewModel _selectedDashboardViewModel;
        public DashboardViewModel SelectedDashboardViewModel
        {
            get { return _selectedDashboardViewModel; }
            set
            {
                // Assigning the same instance does nothing, so NavigatingFrom, NavigatingTo and
                // the usage report are not repeated.
                if (value == _selectedDashboardViewModel)
                    return;

                // The old selection leaves before the new one enters; either may be null.
                _selectedDashboardViewModel?.NavigatingFrom();
                _selectedDashboardViewModel = value;
                _selectedDashboardViewModel?.NavigatingTo();

                // Persisted only for a non-null selection, so clearing it on navigation away keeps
                // the last stored index.
                if(_selectedDashboardViewModel != null) ConfigurationService.Configuration.SelectionState.SelectedVideoWallIndex = _selectedDashboardViewModel.Index;
                UsageReporting.ReportUsage("Dashboard_SelectedVideoWall", _selectedDashboardViewModel?.Canvas.Number.ToString());
                this.RaiseAllPropertiesChanged();
            }
        }

        private bool _cutToBlackEnabled;
        public bool IsCutAllToBlack
        {
            get { return _cutToBlackEnabled; }
            set
            {
                // There is no equality check, so every set raises PropertyChanged.
                _cutToBlackEnabled = value;
                RaisePropertyChanged(nameof(IsCutAllToBlack));
            }
        }

        [MvxCommand("CutAllToBlack")]
        public void ToggleCutAllToBlack()
        {
            // Reports the state before the toggle, not after.
            UsageReporting.ReportUsage("Dashboard_CutAllToBlack", IsCutAllToBlack.ToString());

            try
            {
                // Set before any canvas is written and cleared in finally, so an exception cannot
                // leave canvas notifications suppressed.
                _ignoreIsCutToBlackUpdate = true;
                IsCutAllToBlack = !IsCutAllToBlack;

                // The audio state follows the new value only when the audio tab is supported.
                if (AudioPropertiesViewModel.SupportsAudioTab) AudioPropertiesViewModel.IsCutToBlack = IsCutAllToBlack;
                foreach (var dashboardViewMode in this.DashboardViewModels)
                    dashboardViewMode.SetCutToBlack(IsCutAllToBlack);
            }
            finally
            {
                _ignoreIsCutToBlackUpdate = false;
            }
        }

        public bool IsInImmediateMode
        {
            // Stored in the application settings rather than in this class.
            get { return Application.ApplicationSettings.DashboardExecutionMode == DashboardExecutionMode.Immediate; }
            set
            {
                Application.ApplicationSettings.DashboardExecutionMode = value ? DashboardExecutionMode.Immediate : DashboardExecutionMode.Synchronised;

                // Not awaited; the setter returns before the dialog or the push complete.
                if (value) EnableImmediateModeAsync();
                else DisableImmediateModeAsync();

                RaisePropertyChanged(nameof(IsInImmediateMode));
            }
        }

        private ChangeExecutionMode _currentChangeExecutionMode;
        public async Task EnableImmediateModeAsync()
        {
            try
            {
                // Throws OperationCanceledException when the user declines, which skips the usage
                // report, the mode change and the push.
                await CheckFullSyncRequiredAsync();                
                UsageReporting.ReportUsage("Dashboard_EnableImmediateMode", "");
                DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = ChangeExecutionMode.Immediate;
                await TakeAsync();
            }
            catch(OperationCanceledException)
            {
                // Going through the setter switches the setting to synchronised and calls
                // DisableImmediateModeAsync, which restores the saved device mode.
                IsInImmediateMode = false;
            }
        }

        public Task DisableImmediateModeAsync()
        {
            UsageReporting.ReportUsage("Dashboard_DisableImmediateMode", "");
            // Restores the mode captured in OnNavigatingTo; before that call the field holds its
            // default.
            DeviceManagerService.DeviceContext.Device.ChangeExecutionMode = _currentChangeExecutionMode;
            // Completes synchronously; the Task return only fits the async call sites.
            return Task.FromResult<object>(null);
        }

        private async Task CheckFullSyncRequiredAsync()
        {
            // With no open connection, no prompt is shown and enabling continues.
            if (DeviceManagerService.DeviceContext.Device.Connection.State != ConnectionState.Open)
                return;

            // The prompt appears only when the device's synchronization mode equals the enum's
            // default value.
            if (DeviceManagerService.DeviceContext.Device.SynchronizationMode == default(SynchronizationMode))
            {
                var options = new DialogSettings();
                options.AffirmativeButtonText = "Yes, send configuration now";
                options.NegativeButtonText = "No, not yet";

                var fullSyncMessageDialogButtns = await InteractionService.ShowMessageDialogAsync("Full Synchronization Required!",
                    "Before we can continue in Immediate Mode we need to" +
                    "\n" + "synchronize the active Configuration with your Device.",
                    MessageDialogOptions.AffirmativeAndNegative,
                    options);

                // Any result other than the affirmative button cancels the switch.
                if (fullSyncMessageDialogButtns != MessageDialogButtons.Affirmative)
                    throw new OperationCanceledException();
            }
        }

        public ObservableCollection<DashboardViewModel> DashboardViewModels { get; set; }
            = new ObservableCollection<DashboardViewModel>();

        private async Task TakeAsync()
        {
            // Exceptions from showing progress or pushing are caught and discarded, so
            // EnableImmediateModeAsync completes normally either way.
            try
            {
                // The using disposes the progress view model once the push finishes or throws.
                using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                {
                    progress.Title = "Sending Configuration";
                    progress.Message = "Please wait while we send" + "\n" + "the Configuration to your Device";
                    InteractionService.ShowProgressDialog(progress);
                    await DeviceManagerService.PushAsync();
                }
            }
            catch
            {
            }
        }
    }
}
