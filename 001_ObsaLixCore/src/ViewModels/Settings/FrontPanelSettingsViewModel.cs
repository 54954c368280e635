/*
 * Exposes the current configuration's front panel for editing, plus a command that saves
 * front-panel settings through the device context. The FrontPanel reference is read once in Start,
 * after the base Start, so it is null before Start and does not follow a later replacement of the
 * configuration.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Model.FrontPanels;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class FrontPanelSettingsViewModel : BaseSettingsPageViewModel
    {
        public FrontPanel FrontPanel { get; private set; }

        public override void Start()
        {
            base.Start();
            FrontPanel = ConfigurationService.Configuration.FrontPanel;
        }

        [MvxCommand("SaveFrontPanelSettings", nameof(CanSaveFrontPanelSettings))]
        public async Task SaveSaveFrontPanelSettingsAsync()
        {
            UsageReporting.ReportUsage(nameof(FrontPanelSettingsViewModel) + "_SaveFrontPanelSettings", "");

            await DeviceManagerService.DeviceContext.SaveFrontPanelSettingsAsync();
        }

        public bool CanSaveFrontPanelSettings => DeviceManagerService.DeviceContext.CanSaveFrontPanelButtonMappingAsync;
        /// <summary>
        /// The null-conditional reads make this false, rather than throwing, when the service,
        /// configuration or system settings are missing.
        /// </summary>
        public bool SupportsFrontPanelBrightness => ConfigurationService?.Configuration?.SystemSettings?.SupportsFrontPanelBrightness == true;
    }
}
