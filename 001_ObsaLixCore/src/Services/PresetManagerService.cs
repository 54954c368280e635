/*
 * Builds a preset list from the configuration's named storyboards and applies presets to the
 * connected device. The list is rebuilt and the active preset cleared at construction and whenever
 * a ConfigurationChangedMesssage arrives. Taking a preset holds the device in Synchronised
 * execution mode throughout. Within that mode it pushes the configuration, replays the preset's
 * storyboard to its end onto the matching canvas's window list, and then asks the device manager
 * to take the preset. CleanUp ends the configuration subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Animations;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.Services
{
    public class PresetManagerService : IPresetManagerService, IPresetManagerProvider
    {
        #region Services

        private IDeviceManagerService _deviceManagerService;

        private IConfigurationService _configurationService;

        private IMvxMessenger _messenger;

        #endregion

        /// <summary>
        /// Holds the subscription token so CleanUp can unsubscribe it; it stays null when no
        /// messenger was given.
        /// </summary>
        private MvxSubscriptionToken _configurationChanged;

        #region Constructors

        public PresetManagerService(IDeviceManagerService deviceManagerService
            ,IConfigurationService configurationService
            ,IMvxMessenger messenger
            )
        {
            _deviceManagerService = deviceManagerService;
            _configurationService = configurationService;
            _messenger = messenger;
            _configurationChanged = _messenger?.Subscribe<ConfigurationChangedMesssage>(OnConfiguartionChanged);
            // Runs last because building the list reads _configurationService.Configuration.
            Initialise();
        }

        private void OnConfiguartionChanged(ConfigurationChangedMesssage obj)
        {
            // A new configuration makes old presets stale, so the list is rebuilt and the active
            // preset is dropped.
            Initialise();
        }


        #endregion


        #region Properties

        public ObservableCollection<PresetItem> Presets { get; set; }

        public PresetItem ActivePreset { get; private set; }

        #endregion

        #region Public Device Methods

        public void Initialise()
        {
            ActivePreset = null;
            RefreshPresetList();
        }

        public void RefreshPresetList()
        {
            // Replaces the collection instead of clearing it, so a holder of the previous instance
            // keeps the old items.
            Presets = new ObservableCollection<PresetItem>();
            PopulatePresetsUsingStoryboardInformation();
        }

        private void PopulatePresetsUsingStoryboardInformation()
        {
            foreach (var storyBoard in (IEnumerable<Storyboard>) _configurationService.Configuration.Storyboards)
            {
                // Only storyboards whose name is not String.Empty become presets; three
                // storyboards with one empty name give two presets.
                if (storyBoard.Name != String.Empty)
                {
                    PresetItem presetItem = new PresetItem(storyBoard);
                    Presets.Add(presetItem);
                }
            }
        }

        public async Task DeletePreset(PresetItem preset)
        {
            // remove this preset from the list of presets
            preset.Clear();
            Presets.Remove(preset);
            // Clears the active preset even when a different preset was the one deleted.
            ActivePreset = null;
        }

        public async Task<bool> TakePreset(PresetItem preset)
        {
            // take this preset - add to the undo queue
            try
            {
                // The using block restores the device's previous execution mode when it exits,
                // including on an exception.
                using (var suspendImmediateMode = new SuspendImmediateMode(_deviceManagerService.DeviceContext.Device))
                {
                    // record that this preset is active
                    ActivePreset = preset;

                    // ActivePreset, set just above, stays set if this push or any later step
                    // throws.
                    await _deviceManagerService.PushAsync();

                    // refresh the wall editor...
                    UpdateWallEditorItems(preset);
                    // Sent after WindowList holds the preset's windows, so listeners can record
                    // every item's starting position; all four numeric arguments are zero.
                    _messenger?.Publish(new EditorItemPositionChangedMessage(this, PositionChangedAction.RecordInitialAllItems, 0, 0, 0, 0));

                    await _deviceManagerService.TakePreset(preset);
                }
                return true;
            }
            catch (Exception)
            { }
            // Any exception from the push, the canvas lookup or the device take ends here as
            // false, without being rethrown or logged.
            return false;
        }

        public void UpdateWallEditorItems(PresetItem preset)
        {
            // First throws when no canvas has a FullName equal to preset.Canvas; inside TakePreset
            // that becomes a false result.
            var currentCanvas = _configurationService.Configuration.Canvases.First(c => c.FullName == preset.Canvas);

            // make sure that we see all of the affects of the animations
            preset.StoryBoard.Clock.CurrentTime = TimeSpan.FromMilliseconds(preset.Duration);
            preset.StoryBoard.Animations.Evaluate();

            // Distinct stops a window targeted by several animations from being added twice, and
            // targets that are not Windows are ignored.
            List<Window> updatedWindowList = preset.StoryBoard.Animations.Where(a => a.TargetObject is Window).Select(a => a.TargetObject as Window).Distinct().ToList();
            // Afterwards the canvas holds only the windows that the storyboard animates; any other
            // windows are removed.
            currentCanvas.WindowList.Clear();
            foreach (var window in updatedWindowList)
            {
                currentCanvas.WindowList.Add(window);
                window.AcceptChanges();
            }
        }

        public void CleanUp()
        {
            // Only removes the subscription; Presets and ActivePreset are left as they are.
            _messenger?.Unsubscribe<ConfigurationChangedMesssage>(_configurationChanged);
        }

        /// <summary>
        /// A device that needs a full synchronisation is sent the whole configuration through
        /// takeAction, and true tells the caller that this replaced its preset take.
        /// </summary>
        public async Task<bool> TakeRequiredAsync(Func<Task> takeAction)
        {
            // Any mode other than FullSyncRequired returns false without running takeAction; a
            // ForceFullSyncRequired scope is one way to reach the true path.
            if (_deviceManagerService.DeviceContext.Device.SynchronizationMode != SynchronizationMode.FullSyncRequired)
                return false;

            await takeAction();
            return true;
        }

        public async Task TakeConfiguration()
        {
            // The dialog is disposed when the using block ends, whether the push succeeds or
            // throws.
            using (var progressDialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                progressDialog.Title = "Sending Configuration";
                progressDialog.Message = "Please wait while we send\nthe configuration to your device";
                Mvx.Resolve<IInteractionService>().ShowProgressDialog(progressDialog);
                await _deviceManagerService.PushAsync();
            }
        }
        #endregion
    }
}
