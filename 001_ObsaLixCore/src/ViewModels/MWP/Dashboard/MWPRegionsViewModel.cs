/*
 * Wraps the configuration's region list in a view-model collection that creates and starts one
 * region view model per region, passed as model, and disposes that collection on teardown.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dashboard;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
	public class MWPRegionsViewModel : BaseViewModel
	{
        private ObservableViewModelCollection<MWPRegionViewModel, Region> _regions;

        public ObservableViewModelCollection<MWPRegionViewModel, Region> Regions
        {
            get { return _regions; }
            set { _regions = value; RaisePropertyChanged(nameof(Regions)); }
        }

        public override void Start()
        {
            // The configuration's own Regions collection is handed in rather than a copy.
            Regions = new ObservableViewModelCollection<MWPRegionViewModel, Region>(ConfigurationService.Configuration.Regions,
                m => Providers.ObjectCreator.CreateAndStart<MWPRegionViewModel>(new { model = m }));
        }

        protected override void OnDisposeManaged()
        {
            // Disposing Regions assumes Start has created it.
            Regions.Dispose();
            Regions = null;
        }
    }
}
