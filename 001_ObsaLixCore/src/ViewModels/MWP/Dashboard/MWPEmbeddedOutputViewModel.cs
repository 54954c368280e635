/*
 * Exposes one video output connector for the MWP dashboard: Start selects the first configured
 * video output, and a command reports usage and publishes a settings request for it.
 */
using System.Linq;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dashboard;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
    public class MWPEmbeddedOutputViewModel : BaseViewModel
    {
        private VideoOutputConnector _output;
        public VideoOutputConnector Output
        {
            get { return _output; }
            set { _output = value; RaisePropertyChanged(nameof(Output)); }
        }

        /// <summary>
        /// If the configuration has no video outputs, Output stays null, and ShowOutputSettings
        /// then reports an empty name.
        /// </summary>
        public override void Start()
        {
            // Select First output connector
            Output = ConfigurationService.Configuration.AllVideoOutputs.FirstOrDefault();
        }

        protected override void OnDisposeManaged()
        {
            // Clearing through the property also raises a change notification for Output.
            Output = null;
        }

        /// <summary>
        /// Called to show settings for the embedded output
        /// </summary>
        [MvxCommand("ShowOutputSettings")]
        public void ShowOutputSettings()
        {
            UsageReporting.ReportUsage("MWP_Dashboard_Output_ShowSettings", Output?.FullName ?? "");
            Messenger.Publish(new ShowSettingsMessage(this, Output, true));
        }
    }
}
