/*
 * Lets the user attach an equipment source to a video input. Navigation passes the source to Init,
 * and Item can only be set from inside this class. Start fills Slots with the configured video
 * inputs and selects the first one when there is more than one. The base AddEquipment command then
 * calls Add, which assigns the source through EquipmentManagerService, closes the view and reports
 * usage.
 */
using System.Collections.Generic;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class AddSourceViewModel : AddEquipmentViewModel
    {
        public AddSourceViewModel()
        {
        }

        public void Init (EquipmentSource source)
        {
            Item = source;
        }

        public override void Start ()
        {
            AddValidSlots ();

            if (Slots.Count > 1)
            {
                SelectedSlot = Slots[0];
            }
        }

        public EquipmentSource Item { get; private set; }

        public VideoInputConnector SelectedSlot { get; set; }

        List<VideoInputConnector> _slots;

        public List<VideoInputConnector> Slots {
            get { return _slots; }
            set { _slots = value; RaisePropertyChanged("Slots"); }
        }

        protected override void Add ()
        {
            // The assignment is made before base.Add closes this view model.
            EquipmentManagerService.AssignEquipmentSource (Item, SelectedSlot);
            base.Add();

            UsageReporting.ReportUsage ("Equipment_AssignSource", string.Format("{0} {1}", Item.DeviceName, SelectedSlot));
        }

        void AddValidSlots ()
        {
            Slots = new List<VideoInputConnector>();

            // Every entry of AllVideoInputs is copied in configuration order, so Slots[0] is the
            // first configured input.
            foreach (var slot in ConfigurationService.Configuration.AllVideoInputs)
            {
                Slots.Add (slot);
            }
        }
    }
}
