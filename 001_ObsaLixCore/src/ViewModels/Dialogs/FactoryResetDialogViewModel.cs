/*
 * Asks which data groups to wipe in a factory reset of the connected device. Four flags, all true
 * by default, choose settings, presets, playlists and IP streams, and Reset is enabled only while
 * at least one of them is set. Reset logs the chosen flags and completes with the Reset button;
 * Cancel completes with Cancel.
 */
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Helpers;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class FactoryResetDialogViewModel : BaseDialogViewModel<FactoryResetDialogButtons> {

        #region - Public Properties -

        public bool ShouldResetSettings {
            get { return _shouldResetSettings; }
            set {
                _shouldResetSettings = value;
                // Raising every property, not just this one, makes bound views re-read
                // CanExecuteReset, which depends on all four flags.
                RaiseAllPropertiesChanged();
            }
        }

        public bool ShouldResetPresets {
            get { return _shouldResetPresets; }
            set {
                _shouldResetPresets = value;
                RaiseAllPropertiesChanged();
            }
        }

        public bool ShouldResetPlaylists {
            get { return _shouldResetPlaylists; }
            set {
                _shouldResetPlaylists = value;
                RaiseAllPropertiesChanged();
            }
        }

        public bool ShouldResetIPStreams {
            get { return _shouldResetIPStreams; }
            set {
                _shouldResetIPStreams = value;
                RaiseAllPropertiesChanged();
            }
        }

        #endregion

        #region - Public Overridden Methods -

        public override void Start() {
            base.Start();
            // A device context with a connection must exist when Start runs, since its name is
            // read for the title.
            Title = $"Factory Reset your device: {DeviceManagerService.DeviceContext.Device.Connection.Name}!";
            Settings.AffirmativeButtonText = "Yes, reset now (Requires Restart)";
            Settings.NegativeButtonText = "No, I want to keep everything";
        }

        #endregion

        #region - Public Commands -

        [MvxCommand("Reset", "CanExecuteReset")]
        public void Reset() {
            // Flags are reported in the order settings, presets, playlists, IP streams, for
            // example "True False True True".
            UsageReporting.ReportUsage("FactoryResetDialog_Reset", $"{ShouldResetSettings} {ShouldResetPresets} {ShouldResetPlaylists} {ShouldResetIPStreams}");
            Completed(FactoryResetDialogButtons.Reset);
        }

        public bool CanExecuteReset {
            // With all four flags cleared this is false and the Reset command is disabled; any
            // single true flag enables it.
            get { return ShouldResetSettings || ShouldResetPresets || ShouldResetIPStreams || ShouldResetPlaylists; }
        }

        [MvxCommand("Cancel")]
        public void Cancel() {
            UsageReporting.ReportUsage("FactoryResetDialog_Cancel", "");
            Completed(FactoryResetDialogButtons.Cancel);
        }

        #endregion

        #region - Private Fields -

        // Defaults
        bool _shouldResetSettings = true;
        bool _shouldResetPresets = true;
        bool _shouldResetPlaylists = true;
        bool _shouldResetIPStreams = true;
        #endregion

    }

}
