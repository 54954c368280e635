/*
 * Lets the user attach an equipment display to a video output. Navigation passes the display to
 * Init. Start fills Slots with the configured video outputs and selects the first one when there
 * is more than one. The base AddEquipment command then calls Add, which assigns the display
 * through EquipmentManagerService, closes the view and reports usage.
 */
using System.Collections.Generic;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class AddDisplayViewModel : AddEquipmentViewModel
    {
        public AddDisplayViewModel()
        {
        }

        public void Init (EquipmentDisplay display)
        {
            Item = display;
        }

        public override void Start ()
        {
            AddValidSlots ();

            if (Slots.Count > 1)
            {
                SelectedSlot = Slots[0];
            }
        }

        public EquipmentDisplay Item { get; set; }

        public VideoOutputConnector SelectedSlot { get; set; }

        List<VideoOutputConnector> _slots;

        public List<VideoOutputConnector> Slots {
            get { return _slots; }
            set { _slots = value; RaisePropertyChanged("Slots"); }
        }

        protected override void Add ()
        {
            // The assignment is made before base.Add closes this view model.
            EquipmentManagerService.AssignEquipmentDisplay (Item, SelectedSlot);
            base.Add ();

            // SelectedSlot is formatted with its own ToString and follows the device name and a
            // space.
            UsageReporting.ReportUsage ("Equipment_AssignDisplay", string.Format("{0} {1}", Item.DeviceName, SelectedSlot));
        }

        void AddValidSlots ()
        {
            Slots = new List<VideoOutputConnector> ();

            // Every entry of AllVideoOutputs is copied in configuration order, so Slots[0] is the
            // first configured output.
            foreach (var slot in ConfigurationService.Configuration.AllVideoOutputs)
            {
                Slots.Add (slot);
            }
        }
    }
}
