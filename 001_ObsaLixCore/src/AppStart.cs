/*
 * Shows the shell view models first. When the start hint is a non-empty string array, it loads
 * configuration from the first entry and opens the landing page for the current user role. A
 * missing argument, a wrong hint type or any failure while loading falls back to the home page.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Cirrious.MvvmCross.ViewModels;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;

namespace ObsaLix.Core
{
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        public async void Start(object hint = null)
        {
            this.ShowViewModel<MainViewModel>();
            this.ShowViewModel<HeaderViewModel>();
            this.ShowViewModel<StatusBarViewModel>();

            if (hint != null && hint is string[])
            {
                var args = hint as string[];
                // Resolving constructs the lazily registered application service; the result is
                // discarded.
                Mvx.Resolve<IApplicationService>();
                if (args.Length > 0)
                {
                    try
                    {
                        var config = Mvx.Resolve<IConfigurationService>();
                        await config.LoadAsync(args[0]);
                        ShowViewModel(Mvx.Resolve<IProductService>().GetLandingPageForUserRole(config.Configuration.Security.CurrentUserRole));
                        // Returning here skips the home page fallback below.
                        return;
                    }
                    catch { }
                }
            }

            this.ShowViewModel<HomePageViewModel>();
        }
    }
}
