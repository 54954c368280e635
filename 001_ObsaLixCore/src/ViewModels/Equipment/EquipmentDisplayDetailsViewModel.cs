using ObsaLix.Core.Model.Equipment;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentDisplayDetailsViewModel : EquipmentDetailsViewModel
    {
        EquipmentDisplay _item;

        public void Init (EquipmentDisplay display)
        {
            // Uses the display object it is given. The edit command in EquipmentDisplayViewModel
            // passes a clone, so nothing changes in the list until Save.
            Item = display;

            // For existing equipment the old name is kept, so AddDisplay can tell a rename from a
            // new entry.
            if (!display.IsNewEquipment)
            {
                Item.PreviousEquipmentName = display.DeviceName;
            }
        }

        public EquipmentDisplay Item {
            get { return _item; }
            set { _item = value; RaisePropertyChanged ("Item"); }
        }

        protected override void SaveEquipment()
        {
            EquipmentManagerService.AddDisplay (Item);
            base.SaveEquipment();

            UsageReporting.ReportUsage ("Equipment_SaveEditDisplay", Item.DeviceName ?? "");
        }
    }
}
