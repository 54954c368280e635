/*
 * Registers services and providers in the IoC container, then hands startup to AppStart.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;

namespace ObsaLix.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // Each creatable type whose name ends in Service is registered under its interfaces
            // and built only on first resolve.
            this.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            Mvx.ConstructAndRegisterSingleton<IDateTimeProvider, DateTimeProvider>();
            Mvx.ConstructAndRegisterSingleton<IDisplayUnitsProvider, DisplayUnitsProvider>();

            RegisterAppStart(new AppStart());
        }
    }
}
