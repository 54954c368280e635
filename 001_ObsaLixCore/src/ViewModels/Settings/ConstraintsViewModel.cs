/*
 * Exposes the device's system limits as read-only values, each read from the current
 * configuration's system settings on every get, with canvases shown as video walls and storyboards
 * as presets.
 */
namespace ObsaLix.Core.ViewModels.Settings
{
    public class ConstraintsViewModel : BaseSettingsPageViewModel
    {
        public int MaximumInputs => ConfigurationService.Configuration.SystemSettings.MaxInputs;
        public int MaximumOutputs => ConfigurationService.Configuration.SystemSettings.MaxOutputs;
        public int MaximumWindows => ConfigurationService.Configuration.SystemSettings.MaxWindows;
        public int MaximumVideoWalls => ConfigurationService.Configuration.SystemSettings.MaxCanvases;
        public int MaximumPresets => ConfigurationService.Configuration.SystemSettings.MaxStoryboards;
    }
}
