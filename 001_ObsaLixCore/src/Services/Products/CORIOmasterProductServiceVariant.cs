using System;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.Services.Products
{
    /// <summary>
    /// What the CORIOmaster models share: .cmc files, the wall editor for power users and
    /// administrators and the dashboard for users (as the variants' access tokens give), and
    /// canvas audio on the dashboard and wall editor.
    /// </summary>
    public abstract class CORIOmasterProductServiceVariant : ProductServiceVariantBase
    {
        private IAudioProvider _audioProvider;

        public override string FileExtension { get { return "cmc"; } }

        public override Type GetLandingPageForUserRole(UserRole userRole)
        {
            return userRole >= UserRole.PowerUser ? typeof(WallEditorPageViewModel) : typeof(DashboardPageViewModel);
        }

        /// <summary>
        /// The audio provider is built when a page first asks for it.
        /// </summary>
        public override void Initialise()
        {
            Mvx.RegisterSingleton<IAudioProvider>(() => _audioProvider = ObjectCreator.Create<CanvasAudioProvider>());
            Mvx.RegisterType<IDashboardPageViewModel, DashboardPageViewModel>();
        }

        public override void CleanUp()
        {
            _audioProvider?.CleanUp();
        }
    }
}
