/*
 * Bootstraps the MvvmCross WPF application. The constructor deletes a named shortcut from the
 * shared desktop and Start Menu, then briefly listens on each local IPv4 address. MvvmCross then
 * calls the overrides. First chance registers the connection types and the file store; last chance
 * registers the singleton services in dependency order. The core App is created with property
 * injection turned on for [MvxInject].
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Wpf.Platform;
using MvvmCross.Platform;
using System.Windows.Threading;
using MvvmCross.Wpf.Views.Presenters;
using System.Net.Sockets;
using System.Net;
using System.IO;
using ObsaLix.Core;
using ObsaLix.Core.Networking;
using ObsaLix.WPF.Networking;
using ObsaLix.Core.Stores.IO;
using ObsaLix.WPF.Stores.IO;
using ObsaLix.Core.Stores;
using ObsaLix.WPF.Stores;
using ObsaLix.Core.Services;
using ObsaLix.WPF.Services;
using MvvmCross.Platform.Platform;
using ObsaLix.Core.Providers;

namespace ObsaLix.WPF
{
    public class Setup : MvxWpfSetup
    {
        public Setup(Dispatcher dispatcher, IMvxWpfViewPresenter presenter)
            : base(dispatcher, presenter)
        {
            RemoveOldShortCuts();
            AddToFirewallExceptionList();
        }

        /// <summary>
        /// Starting a TCP listener is what makes Windows Firewall ask whether to allow the program,
        /// so every IPv4 address of this host gets a listener on the fixed port that is started and
        /// stopped at once. Nothing here catches errors, so a bind failure such as the port being
        /// in use throws out of the Setup constructor.
        /// </summary>
        private void AddToFirewallExceptionList()
        {
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    var server = new TcpListener(new IPEndPoint(address, 12345));
                    server.Start();
                    server.Stop();
                }
            }
        }

        private void RemoveOldShortCuts()
        {
            // Failures such as missing rights on the common folders are swallowed so that startup
            // continues.
            try
            {
                var oldFile = "ObsaLix v2.1.lnk";
                var desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                var startFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
                var oldPathToStartFolder = Path.Combine(startFolder, @"Programs\pelbeTo\ObsaLixV2");
                var oldFileInDesktop = Path.Combine(desktopFolder, oldFile);
                var oldFileInStart = Path.Combine(oldPathToStartFolder, oldFile);

                if (File.Exists(oldFileInDesktop)) File.Delete(oldFileInDesktop);
                if (File.Exists(oldFileInStart)) File.Delete(oldFileInStart);
            }
            catch
            {

            }
        }

        protected override IMvxApplication CreateApp()
        {
            return new ObsaLix.Core.App();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override IMvxIocOptions CreateIocOptions()
        {
            //adding this so the properties of viewmodels can be injected using [MvxInject]
            return new MvxIocOptions { PropertyInjectorOptions = MvxPropertyInjectorOptions.MvxInject };
        }

        /// <summary>
        /// Runs before InitializeLastChance, so the file store is already registered when
        /// ConsoleMessageService is constructed there.
        /// </summary>
        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            SetupNetworking();
            SetupStores();
        }

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();
            SetupSingletonServices();
        }
        /// <summary>
        /// Order matters here. ApplicationService resolves IApplicationSettingsStore in its
        /// constructor, and ConsoleMessageService takes IApplicationService, so each service is
        /// registered after what it needs. ConstructAndRegisterSingleton builds the instance right
        /// away.
        /// </summary>
        private void SetupSingletonServices()
        {
            Mvx.ConstructAndRegisterSingleton<IApplicationSettingsStore, ApplicationSettingsStore>();
            Mvx.ConstructAndRegisterSingleton<IInteractionService, InteractionService>();
            Mvx.ConstructAndRegisterSingleton<IApplicationService, ApplicationService>();

            var app = Mvx.Resolve<IApplicationService>();
            if (app.ApplicationVersion.Build == 1)
                Mvx.ConstructAndRegisterSingleton<IUsageReportingService, UsageReportingServiceBeta>();
            else
                Mvx.ConstructAndRegisterSingleton<IUsageReportingService, UsageReportingService>();

            Mvx.ConstructAndRegisterSingleton<IConsoleMessageService, ConsoleMessageService>();
            Mvx.ConstructAndRegisterSingleton<ICORIOdiscoverService, CORIOdiscoverService>();
            Mvx.ConstructAndRegisterSingleton<ITftpClientService, TftpClientService>();
            Mvx.ConstructAndRegisterSingleton<IUserCertificateInstallService, UserCertificateInstallService>();
            Mvx.ConstructAndRegisterSingleton<IProductService, ObsaLix.Core.Services.ProductService>();
            Mvx.ConstructAndRegisterSingleton<IClipboardService, ClipboardService>();
            Mvx.ConstructAndRegisterSingleton<IVendorService, VendorService>();

                       
            // Registered as a ready-made instance from ObjectCreator.Create instead of being built
            // by the container; MainWindow resolves it on exit to call Terminate.
            Mvx.RegisterSingleton<IEncoder100Service>(ObjectCreator.Create<Encoder100Service>()); 
        }

        /// <summary>
        /// RegisterType gives a fresh connection object on every resolve, unlike the singletons.
        /// </summary>
        private void SetupNetworking()
        {
            Mvx.RegisterType<IEthernetConnection, EthernetConnection>();
            Mvx.RegisterType<IWebSocketConnection, WebSocketConnection>();
            Mvx.RegisterType<ISerialConnection, SerialConnection>();
        }

        private void SetupStores()
        {
            Mvx.ConstructAndRegisterSingleton<IFileStore, FileStore>();
        }
    }
}
