/*
 * Binds application-wide preferences (editor display units, the log message limit and usage
 * tracking) directly to the application settings object. It also offers a command that empties the
 * recent files list. Each setter writes the setting and then raises its own change notification.
 * Nothing is cached in this view model, so each getter reads the settings object again.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class ObsaLixSettingsViewModel : BaseSettingsPageViewModel
    {
        public DisplayUnits SelectedUnit
        {
            get
            {
                return Application.ApplicationSettings.EditorDisplayUnits;
            }
            set
            {
                Application.ApplicationSettings.EditorDisplayUnits = value;
                RaisePropertyChanged(() => SelectedUnit);
            }
        }

        public uint MaxLogMessages
        {
            get
            {
                return Application.ApplicationSettings.MaxLogMessages;
            }
            set
            {
                Application.ApplicationSettings.MaxLogMessages = value;
                RaisePropertyChanged(() => MaxLogMessages);
            }
        }

        public bool ShouldTrackUsage
        {
            get
            {
                return Application.ApplicationSettings.ShouldTrackUsage;

            }
            set
            {
                // The report is made before the setting changes when tracking is turned off, and
                // after it changes when tracking is turned on. In both cases the report happens
                // while the stored value is true.
                if (value == false)
                {
                    UsageReporting.ReportUsage("Settings_ShouldTrackUsage", $"{value}");
                }

                Application.ApplicationSettings.ShouldTrackUsage = value;

                if (value)
                {
                    UsageReporting.ReportUsage("Settings_ShouldTrackUsage", $"{value}");
                }

                RaisePropertyChanged(() => ShouldTrackUsage);
            }
        }

        [MvvmCross.Core.ViewModels.MvxCommand("ClearRecentFiles", null)]
        public void ClearRecentFiles()
        {
            UsageReporting.ReportUsage($"Settings_ClearRecentFiles", "");

            // Clears the list in place, and no change notification is raised here.
            Application.ApplicationSettings.RecentFiles.Clear();
        }
    }
}
