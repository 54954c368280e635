using System;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.Services.Products
{
    /// <summary>
    /// The multiviewer: .cvc files, and its dashboard for every role, whose storyboards the
    /// preset provider takes.
    /// </summary>
    public class MWPProductServiceVariant : ProductServiceVariantBase
    {
        private IPresetProvider _presetProvider;
        private IMWPRegionProvider _regionProvider;

        public override string FileExtension { get { return "cvc"; } }

        public override IConfiguration CreateConfiguration()
        {
            return new MWPConfigurationFactory().Create();
        }

        public override Type GetLandingPageForUserRole(UserRole userRole)
        {
            return typeof(MWPDashboardPageViewModel);
        }

        /// <summary>
        /// The preset provider is built when a page first asks for it.
        /// </summary>
        public override void Initialise()
        {
            Mvx.RegisterType<IDashboardPageViewModel, MWPDashboardPageViewModel>();
            Mvx.RegisterSingleton<IPresetProvider>(() =>
            {
                _presetProvider = ObjectCreator.Create<StoryboardPresetProvider>();
                _presetProvider.Initialise();
                return _presetProvider;
            });
            // Nothing asks for the region provider: it only follows exchanges, so it starts here.
            _regionProvider = ObjectCreator.Create<MWPRegionProvider>();
            _regionProvider.Initialise();
        }

        public override void CleanUp()
        {
            _presetProvider?.Cleanup();
            _regionProvider?.Cleanup();
        }
    }
}
