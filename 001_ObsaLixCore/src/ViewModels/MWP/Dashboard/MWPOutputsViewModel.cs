/*
 * Groups the embedded and S/PDIF output view models. Start creates and starts one of each through
 * the object creator, and disposal releases both in turn. Each assignment goes through a property
 * setter, so bound views receive a change notification.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Extensions;
using MvvmCross.Platform.IoC;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
	public class MWPOutputsViewModel : BaseViewModel
	{
        private MWPEmbeddedOutputViewModel _embeddedOutputViewModel;
        private MWPSPDIFOutputViewModel _SPDIFOutput;

        public MWPEmbeddedOutputViewModel EmbeddedOutputViewModel
        {
            get { return _embeddedOutputViewModel; }
            set { _embeddedOutputViewModel = value; RaisePropertyChanged(nameof(EmbeddedOutputViewModel)); }
        }
        public MWPSPDIFOutputViewModel SPDIFOutputViewModel
        {
            get { return _SPDIFOutput; }
            set { _SPDIFOutput = value; RaisePropertyChanged(nameof(SPDIFOutputViewModel)); }
        }

        public override void Start()
        {
            EmbeddedOutputViewModel = Providers.ObjectCreator.CreateAndStart<MWPEmbeddedOutputViewModel>();
            SPDIFOutputViewModel = Providers.ObjectCreator.CreateAndStart<MWPSPDIFOutputViewModel>();
        }

        protected override void OnDisposeManaged()
        {
            // Both children are dereferenced without a null check, so this relies on Start having
            // run first; each child is disposed before its reference is cleared.
            EmbeddedOutputViewModel.Dispose();
            EmbeddedOutputViewModel = null;
            SPDIFOutputViewModel.Dispose();
            SPDIFOutputViewModel = null;
        }
    }
}
