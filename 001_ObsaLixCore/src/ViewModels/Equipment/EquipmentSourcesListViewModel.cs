/*
 * Lists the source inventory and starts the creation of new sources. Start wraps
 * EquipmentManagerService.SourcesInventory in an ObservableViewModelCollection whose factory
 * lambda gives each source its own EquipmentSourceViewModel. CreateNewEquipment opens the details
 * screen with a default source. OnClose, which the base Close command calls, disposes the wrapper.
 */
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public class EquipmentSourcesListViewModel : BaseEquipmentListViewModel
    {
        public override void Start()
        {
            SourcesInventory = new ObservableViewModelCollection<EquipmentSourceViewModel, EquipmentSource>(EquipmentManagerService.SourcesInventory, item =>
            {
                // Each source gets a new row view model with Item set to it.
                var viewModel = ObjectCreator.Create<EquipmentSourceViewModel>(null);
                viewModel.Item = item;
                return viewModel;
            });
        }

        ObservableViewModelCollection<EquipmentSourceViewModel,EquipmentSource> _sourcesInventory;
        public ObservableViewModelCollection<EquipmentSourceViewModel,EquipmentSource> SourcesInventory {
            get { return _sourcesInventory; }
            set { _sourcesInventory = value; RaisePropertyChanged ("SourcesInventory"); }
        }

        public override void CreateNewEquipment()
        {
            UsageReporting.ReportUsage ("Equipment_ShowCreateNewSource", "");

            // The localized source name is passed as the name for the default source.
            var source = EquipmentManagerService.CreateDefaultEquipmentSource(LocalStrings.EquipmentSources_SourceName);
            ShowViewModel<EquipmentSourceDetailsViewModel>(source);
        }

        protected override void OnClose ()
        {
            // The wrapper is disposed before it is set to null, and the null assignment raises
            // SourcesInventory for the view.
            SourcesInventory.Dispose ();
            SourcesInventory = null;

            base.OnClose ();
        }
    }
}
