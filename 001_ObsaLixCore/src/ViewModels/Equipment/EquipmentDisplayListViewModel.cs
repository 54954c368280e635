/*
 * Lists the display inventory and starts the creation of new displays. Start wraps
 * EquipmentManagerService.DisplaysInventory in an ObservableViewModelCollection whose factory
 * lambda gives each display its own EquipmentDisplayViewModel. CreateNewEquipment opens the
 * details screen with a default display. OnClose, which the base Close command calls, disposes the
 * wrapper.
 */
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentDisplayListViewModel : BaseEquipmentListViewModel
    {
        public override void Start()
        {
            DisplaysInventory = new ObservableViewModelCollection<EquipmentDisplayViewModel, EquipmentDisplay>(EquipmentManagerService.DisplaysInventory, item =>
            {
                // Each display gets a new row view model with Item set to it.
                var viewModel = ObjectCreator.Create<EquipmentDisplayViewModel>(null);
                viewModel.Item = item;
                return viewModel;
            });
        }

        ObservableViewModelCollection<EquipmentDisplayViewModel,EquipmentDisplay> _displaysInventory;
        public ObservableViewModelCollection<EquipmentDisplayViewModel,EquipmentDisplay> DisplaysInventory {
            get { return _displaysInventory; }
            set { _displaysInventory = value; RaisePropertyChanged ("DisplaysInventory"); }
        }

        public override void CreateNewEquipment()
        {
            UsageReporting.ReportUsage("Equipment_ShowCreateNewDisplay", "");

            // The localized display name is passed as the name for the default display.
            var display = EquipmentManagerService.CreateDefaultEquipmentDisplay(LocalStrings.EquipmentDisplays_DisplayName);
            ShowViewModel<EquipmentDisplayDetailsViewModel>(display);
        }

        protected override void OnClose ()
        {
            // The wrapper is disposed before it is set to null, and the null assignment raises
            // DisplaysInventory for the view.
            DisplaysInventory.Dispose ();
            DisplaysInventory = null;

            base.OnClose ();
        }
    }
}
