/*
 * Backs one source row in the list and acts on its Item. Assign opens AddSourceViewModel with the
 * source, and edit opens the details screen with a clone. Delete asks for confirmation, removes
 * the source through EquipmentManagerService and sets the video inputs that named it to "Off".
 * Each action reports usage first, using the device name or an empty string when it is null.
 */
using System.Linq;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentSourceViewModel : BaseEquipmentViewModel
    {
        EquipmentSource _item;
        public EquipmentSource Item {
            get { return _item; }
            set { _item = value; RaisePropertyChanged ("Item"); }
        }

        protected override void AssignDeviceCommand()
        {
            UsageReporting.ReportUsage ("Equipment_ShowAssignSource", Item.DeviceName ?? "");

            ShowViewModel<AddSourceViewModel>(Item);
        }

        protected override void EditDeviceCommand()
        {
            UsageReporting.ReportUsage ("Equipment_ShowEditSource", Item.DeviceName ?? "");

            // The list item itself is marked as existing before a clone is passed on, so edits
            // stay off the list until Save.
            Item.IsNewEquipment = false;
            ShowViewModel<EquipmentSourceDetailsViewModel>(Item.Clone());
        }

        protected override void DeleteDeviceCommand()
        {
            // If the dialog is declined, nothing is removed and nothing is reported.
            if (InteractionService.ConfirmDialogBox (LocalStrings.Delete, $"{LocalStrings.Delete} \"{Item.DeviceName}\"?"))
            {
                UsageReporting.ReportUsage ("Equipment_DeleteSource", Item.DeviceName ?? "");
                EquipmentManagerService.RemoveSource (Item);
                RemoveEquipmentToConfigurationOutputs (Item);
            }
        }

        void RemoveEquipmentToConfigurationOutputs (EquipmentSource equipmentSource)
        {
            // Works on video inputs and matches Equipment against the source's DeviceName; each
            // match is set to Off.
            var inputs = ConfigurationService.Configuration.AllVideoInputs.Where (i => i.Equipment == equipmentSource.DeviceName);
            foreach (var input in inputs) 
            {
                input.Equipment = "Off";
            }
        }
    }
}
