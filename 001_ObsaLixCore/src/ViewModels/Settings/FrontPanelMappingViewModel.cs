/*
 * Builds the front-panel button mapping page from three mode view models (preset, source and
 * window), all bound to the current device configuration. Whenever a mapping selection change is
 * broadcast, every mode reapplies its rules and the page re-raises its error and save flags.
 * Saving first lets each mode save, then asks the device context to save the front-panel button
 * mapping.
 */
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Settings.FrontPanels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class FrontPanelMappingViewModel : BaseSettingsPageViewModel
    {
        private MvxSubscriptionToken _slotCardChangedMesssageToken;
        public ObservableNotifiableCollection<MappingModeViewModelBase> Modes { get; } = new ObservableNotifiableCollection<MappingModeViewModelBase>();

        /// <summary>
        /// True when any mode reports an error. With an empty Modes list, as before Start, it is
        /// false.
        /// </summary>
        public bool HasError => Modes.Any(m => m.HasError);
        public int CurrentRevision { get; private set; }

        public override void Start()
        {
            base.Start();

            var device = ConfigurationService.Configuration;
            var presetModeVM = ObjectCreator.Create<PresetModeViewModel>(new { device });
            var sourceModeVM = ObjectCreator.Create<SourceModeViewModel>(new { device });
            var windowModeVM = ObjectCreator.Create<WindowModeViewModel>(new { device });
            Modes.Add(presetModeVM);
            Modes.Add(sourceModeVM);
            Modes.Add(windowModeVM);

            // Subscribing on the main thread lets the handler raise property-changed notifications
            // for bound views directly.
            _slotCardChangedMesssageToken = Messenger.SubscribeOnMainThread<FrontPanelMappingItemSelectionChanged>(DoFrontPanelMappingItemSelectionChanged);
        }

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();
            Messenger.Unsubscribe<FrontPanelMappingItemSelectionChanged>(_slotCardChangedMesssageToken);
        }

        /// <summary>
        /// HasError and CanSaveButtonMapping are computed properties, so they must be re-raised by
        /// hand after the rules run. That is what lets the save command re-check whether it is
        /// enabled.
        /// </summary>
        private void DoFrontPanelMappingItemSelectionChanged(FrontPanelMappingItemSelectionChanged obj)
        {
            Modes.ForEach(m => m.ApplyRules());
            RaisePropertyChanged(nameof(HasError));
            RaisePropertyChanged(nameof(CanSaveButtonMapping));
        }

        [MvxCommand("SaveButtonMapping", nameof(CanSaveButtonMapping))]
        public async Task SaveButtonMappingAsync()
        {
            UsageReporting.ReportUsage($"{nameof(FrontPanelMappingViewModel)}_SaveButtonMapping", "");

            // Every mode saves before the device-context call starts, since ForEach finishes
            // synchronously first.
            Modes.ForEach(m => m.Save());

            await DeviceManagerService.DeviceContext.SaveFrontPanelButtonMappingAsync();
        }

        public bool CanSaveButtonMapping => !HasError;
    }
}
