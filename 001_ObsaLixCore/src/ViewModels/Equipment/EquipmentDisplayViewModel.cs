/*
 * Backs one display row in the list and acts on its Item. Assign opens AddDisplayViewModel with
 * the display, and edit opens the details screen with a clone. Delete asks for confirmation,
 * removes the display through EquipmentManagerService and sets every video output that named it to
 * "Off". Each action reports usage first, using the device name or an empty string when the name
 * is null.
 */
using System.Linq;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentDisplayViewModel : BaseEquipmentViewModel
    {

        EquipmentDisplay _item;
        public EquipmentDisplay Item {
            get { return _item; }
            set { _item = value; RaisePropertyChanged ("Item"); }
        }

        protected override void AssignDeviceCommand()
        {
            UsageReporting.ReportUsage ("Equipment_ShowAssignDisplay", Item.DeviceName ?? "");

            ShowViewModel<AddDisplayViewModel>(Item); 
        }

        protected override void EditDeviceCommand()
        {
            UsageReporting.ReportUsage ("Equipment_ShowEditDisplay", Item.DeviceName ?? "");

            // Marks the item as existing so the details view records PreviousEquipmentName. Edits
            // apply to the clone until Save.
            Item.IsNewEquipment = false;
            ShowViewModel<EquipmentDisplayDetailsViewModel>(Item.Clone());
        }

        protected override void DeleteDeviceCommand()
        {
            // If the dialog is declined, nothing is removed and nothing is reported.
            if(InteractionService.ConfirmDialogBox(LocalStrings.Delete, $"{LocalStrings.Delete} \"{Item.DeviceName}\"?"))
            {
                UsageReporting.ReportUsage ("Equipment_DeleteDisplay", Item.DeviceName ?? "");
                EquipmentManagerService.RemoveDisplay(Item);
                RemoveEquipmentToConfigurationOutputs (Item);
            }
        }

        void RemoveEquipmentToConfigurationOutputs (EquipmentDisplay equipmentDisplay)
        {
            // Outputs match when their Equipment equals DeviceName. For example, deleting a
            // display named Wall1 while two outputs show Wall1 leaves both reading Off.
            var outputs = ConfigurationService.Configuration.AllVideoOutputs.Where (o => o.Equipment == equipmentDisplay.DeviceName);
            foreach (var output in outputs) 
            {
                output.Equipment = "Off";
            }
        }
    }
}
