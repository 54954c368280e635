using Microsoft.Win32;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.WPF;
using ObsaLix.WPF.Helpers;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace Launcher.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        #region Fields

        private string[] _arguments;

        private CrashLogger _crashLogger;

        private CrashConsoleLogDumper _crashConsoleLogDumber;

        private bool _setupComplete;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when application startup occurs.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Loaded first because the crash log folder and file names below are read from these
            // strings.
            LocalStrings.Manager.Load(@"Launcher.WPF.Resources.LocalStrings", Assembly.GetExecutingAssembly());

            _crashLogger = new CrashLogger(LocalStrings.DocumentsApplicationFolderName, string.Concat(LocalStrings.DirectoryApplication, @"Error.log"));
            // Hooked before the settings check and the profile setup, so that failures in those
            // steps are logged too.
            AppDomain.CurrentDomain.UnhandledException += _crashLogger.CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += _crashLogger.TaskScheduler_UnobservedTaskException;

            _crashConsoleLogDumber = new CrashConsoleLogDumper(LocalStrings.DocumentsApplicationFolderName, string.Concat(LocalStrings.DirectoryApplication, @"Error.Console.log"));
            AppDomain.CurrentDomain.UnhandledException += _crashConsoleLogDumber.CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += _crashConsoleLogDumber.TaskScheduler_UnobservedTaskException;

            new UserSettingsFileFixer().CheckSettings();
            new ConfigureProfileOptimization().Apply(LocalStrings.DocumentsApplicationFolderName);

            // Kept for DoSetup, which runs later on first activation rather than here.
            _arguments = e.Args;

            base.OnStartup(e);
        }

        /// <summary>
        /// Does the once off setup normalry done on startup.
        /// </summary>
        private void DoSetup()
        {
            LoadMvxAssemblyResources();

            // supply the additional Mvx presenter for manage multiple main windows
            MvxRegionCloseableWpfViewPresenter presenter = new MvxRegionCloseableWpfViewPresenter(this.MainWindow);

            // init the UI and Platform using MvvmCross singleton
            var setup = new Setup(this.Dispatcher, presenter);
            // Must run before the Mvx.Resolve calls below, which depend on the services it
            // registers.
            setup.Initialize();

            // enable the vendor service with the currect picture variants
            Mvx.Resolve<IVendorService>().Vendor = new Vendor();

            // store the application settings
            Mvx.Resolve<IApplicationService>()
                .AppSettings = (
                    from n in ConfigurationManager.AppSettings.AllKeys
                    select n
                ).ToDictionary(n => n, n=> ConfigurationManager.AppSettings[n]);

            // retrieve the AppStart service from MvvmCross and start the initial ViewModel and pass in any arguments 
            Mvx.Resolve<IMvxAppStart>().Start(_arguments);

            _setupComplete = true;
        }

        /// <summary>
        /// Overiden event which gets raised when application gets activated.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnActivated(EventArgs e)
        {
            // Setup waits for activation so MainWindow exists for the presenter. The flag is set
            // only after DoSetup finishes, so a setup that throws is retried on the next
            // activation.
            if (!_setupComplete)
            {
                DoSetup();
            }

            base.OnActivated(e);
        }

        /// <summary>
        /// Helper function for collecting all the embedded MVVM assemlby references and making
        /// them available to the application context.
        /// </summary>
        private void LoadMvxAssemblyResources()
        {
            var counter = 0;
            // Probes MvxAssemblyImport0, MvxAssemblyImport1 and so on, and stops at the first
            // missing key. The numbering must start at 0 with no gaps.
            while (true)
            {
                var name = "MvxAssemblyImport";
                name += counter;

                if (TryFindResource(name) == null)
                {
                    break;
                }

                counter++;
            }
        }

        #endregion
    }
}
