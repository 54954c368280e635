/*
 * Backs a dialog that explains a module health alert and its consequence, with only a dismiss
 * button. Message and AlertResult both read the alert flags of the card's slot data on every get,
 * so Create must have set the card first.
 */
using System;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ModuleHealthAlertDialogViewModel : BaseDialogViewModel<ModuleHealthAlertDialogButtons>
    {
        public Card Card { get; private set; }

        public string Message
        {
            get
            { 
				// HasFlag is true whenever the OverTemperature bits are among the alerts, even
				// with other bits set; any other alert on its own falls through to "Unknown".
				if (Card.Slot.Carddata.Alerts.HasFlag(ModuleHealthAlerts.OverTemperature))
					return LocalStrings.Module_Health_Reason_OverTemperature;

                return "Unknown";
            }
        }

		public string AlertResult
        {
            get
            {
				// Same test as Message, so the reason and the result always describe the same
				// alert.
				if (Card.Slot.Carddata.Alerts.HasFlag(ModuleHealthAlerts.OverTemperature))
					return LocalStrings.Module_Health_Result_OverTemperature;

                return "Unknown";
            }
        }

        public void Create(Card card) 
        {
            Card = card;
            Title = "Module health alert (" + Card.FullName + ")";

            Settings.NegativeButtonText = "Dismiss";
        }

        [MvxCommand("Cancel")]
        public void Cancel()
        {
            UsageReporting.ReportUsage("ModuleHealthAlertDialogViewModel_Cancel", String.Format("{0}", Card));

            Completed(ModuleHealthAlertDialogButtons.Dismiss);
        }
    }
}
