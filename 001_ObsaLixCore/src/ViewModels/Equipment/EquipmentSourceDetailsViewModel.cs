/*
 * Edits one equipment source. Init takes the source it is given, and for existing equipment it
 * copies the current DeviceName into PreviousEquipmentName before any edit. Save passes the item
 * to EquipmentManagerService.AddSource, closes through the base class and then reports usage.
 */
using ObsaLix.Core.Model.Equipment;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentSourceDetailsViewModel : EquipmentDetailsViewModel
    {
        EquipmentSource _item;

        public void Init (EquipmentSource source)
        {
            Item = source;

            if (!source.IsNewEquipment)
            {
                Item.PreviousEquipmentName = source.DeviceName;
            }
        }

        public EquipmentSource Item {
            get { return _item; }
            set { _item = value; RaisePropertyChanged ("Item"); }
        }

        protected override void SaveEquipment()
        {
            EquipmentManagerService.AddSource (Item);
            base.SaveEquipment();

            UsageReporting.ReportUsage ("Equipment_SaveEditSource", Item.DeviceName ?? "");
        }
    }
}
