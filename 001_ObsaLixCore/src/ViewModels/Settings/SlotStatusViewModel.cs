/*
 * Shows every input and output connector from the configuration and polls slot state while the
 * page is open. Polling starts on entry and is stopped on leave. Apply sends every connector to
 * the device and notes whether any reported changes. If so, it asks whether to save the live
 * configuration now. Any exception thrown during Apply is swallowed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class SlotStatusViewModel : BaseSettingsPageViewModel
    {
        public override bool ShowApplyButton
        {
            get { return true; }
        }

        public IEnumerable<OutputConnector> Outputs { get; private set; }

        public IEnumerable<InputConnector> Inputs { get; private set; }

        protected override void OnNavigatingTo()
        {
            Outputs = ConfigurationService.Configuration.AllOutputs;
            Inputs = ConfigurationService.Configuration.AllInputs;
            RaiseAllPropertiesChanged();
            // Forget starts polling without awaiting it, so navigation is not held up while
            // polling begins.
            DeviceManagerService.StartPollingSlotsAsync().Forget();
        }

        protected override void OnNavigatingFrom()
        {
            DeviceManagerService.StopPollingSlotsAsync();
        }

        public bool CanExecuteUpdateAliases
        {
            get { return DeviceManagerService.DeviceContext.CanSaveFrontPanelButtonMappingAsync; }
        }

        public async Task Apply()
        {
            UsageReporting.ReportUsage("SlotStatusViewModel_Apply", "");
            try
            {
                bool changed = false;
                foreach (var output in Outputs)
                {
                    // HasChanges is read before the connector is sent. The |= keeps the flag true
                    // once any connector has changed. For example, if only the first output
                    // changed, changed stays true through every later iteration.
                    changed |= output.HasChanges();
                    // Each connector is sent whether or not it changed.
                    await DeviceManagerService.DeviceContext.PutObject(output, true);
                }

                foreach (var input in Inputs)
                {
                    changed |= input.HasChanges();
                    await DeviceManagerService.DeviceContext.PutObject(input, true);
                }

                // The save prompt appears only if at least one connector changed. Choosing "No,
                // save later" leaves the changes applied live but not saved.
                if (changed)
                {
                    if (await InteractionService.ShowMessageDialogAsync("Changed inputs or outputs settings",
                            "You changed your input or output settings, but your changes aren’t saved yet.\n\n"
                            + "If the device is restarted you will lose your changes.\n"
                            + "When you save, other changes you’ve made are also saved for example windows settings.\n\n"
                            + "Do you want to save your changes now, or finish your other work and save later?",
                        MessageDialogOptions.AffirmativeAndNegative,
                        new Dialogs.DialogSettings { AffirmativeButtonText = "Yes, save now", NegativeButtonText = "No, save later" })
                        == MessageDialogButtons.Affirmative)
                    {
                        await DeviceManagerService.SaveLiveConfig();
                    }
                }
            }
            catch
            {
                // We want to ignore any communication errors while applying changes in this view.
            }
        }

        /// <summary>
        /// Label for the apply button that ShowApplyButton turns on.
        /// </summary>
        public override string ApplyButtonText { get; } = "Apply (inputs and outputs only)";
    }
}
