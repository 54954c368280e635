/*
 * End-to-end tests that run the app in a ProgramHarness against a StandInDevice that each test
 * instance starts in its constructor. A test starts the harness, often logs in through Home's
 * Connect, and then runs view-model commands by name. Dialogs are answered by the delegate set on
 * _app.Dialogs.Answer, and files are chosen through PickFile. Effects that arrive later, such as
 * device replies or notices, are awaited with Until. Dispose restores the app-wide settings that
 * tests change, stops the device and deletes the temporary file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.WPF.Services;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The console, usage reporting, module and device alerts, the window title, exit.</summary>
    public class ConsoleAlertsJobsTests : IDisposable
    {
        private readonly StandInDevice _device = new StandInDevice();
        private readonly ProgramHarness _app = new ProgramHarness();
        /// <summary>
        /// These settings are shared through Mvx, so the changes a test makes outlive it unless
        /// Dispose undoes them.
        /// </summary>
        private readonly IApplicationSettings _settings = Mvx.Resolve<IApplicationService>().ApplicationSettings;
        private readonly uint _maxLogMessages;
        /// <summary>
        /// This path is unique to each test instance; it serves as the export target and as the
        /// saved configuration, and Dispose deletes it.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        public ConsoleAlertsJobsTests()
        {
            _maxLogMessages = _settings.MaxLogMessages;
            _device.Start();
        }

        public void Dispose()
        {
            _settings.ShouldTrackUsage = false;
            _settings.MaxLogMessages = _maxLogMessages;
            _device.Dispose();
            File.Delete(_file);
        }

        /// <summary>
        /// Takes the most recently shown view of type T from a copy of the list; Last throws when
        /// none has been shown.
        /// </summary>
        private T Shown<T>() => _app.Views.Shown.ToArray().OfType<T>().Last();

        private HomePageViewModel Home => Shown<HomePageViewModel>();

        /// <summary>Home's Connect to the device an earlier login saved; notices are dismissed.</summary>
        private async Task LogInAsync()
        {
            // Stands in for an earlier login, so that Home's Connect has an address to connect to.
            _settings.DeviceLastConnectTo = "127.0.0.1";
            // Each dialog is answered as it appears: the login is filled with the device's
            // defaults, the connect dialog is confirmed, and any other dialog, such as a notice,
            // gets "Affirmative".
            _app.Dialogs.Answer = async d =>
            {
                if (d is LoginToDeviceDialogViewModel login)
                {
                    login.Username = StandInDevice.DefaultUser;
                    login.Password = StandInDevice.DefaultPassword;
                    await login.RunAsync("Login");
                }
                else
                    await d.RunAsync(d is ConnectToDeviceDialogViewModel ? "Connect" : "Affirmative");
            };
            await Home.RunAsync("Connect");
        }

        /// <summary>
        /// Is true if a message dialog with this title was shown at any point, not only if it is
        /// shown now.
        /// </summary>
        private bool Notice(string title) => _app.Dialogs.Shown.ToArray().OfType<MessageDialogViewModel>().Any(m => m.Title == title);

        /// <summary>
        /// Polls every 50 ms, up to 100 times (about 5 s), then asserts, so a condition that is
        /// still false fails the test.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public async Task ConsoleSendsACommandAndExportsAndClearsItsLog()
        {
            _app.Start();
            var log = Mvx.Resolve<IConsoleMessageService>().Messages;
            // ConsoleMessageService's handler hops to WPF's dispatcher (System.Windows.Application, whose assembly
            // does not load here), so the test hands each console message on to the log as that hop would.
            Mvx.Resolve<IMvxMessenger>().Subscribe<MessageProcessorConsoleMessage>(m => { lock (log) log.Add(m.ConsoleMessage); }, MvxReference.Strong);
            // Copies the log under the same lock that the subscription's add takes.
            string[] Lines() { lock (log) return log.ToArray(); }
            await LogInAsync();
            // The test expects the console to open with exactly this many messages.
            _settings.MaxLogMessages = 3;

            await Shown<StatusBarViewModel>().RunAsync("OpenConsoleView");
            var console = Shown<ConsoleViewModel>();
            Assert.Equal(3, console.Messages.Count);
            console.Command = "System.Unit_Description";
            await console.RunAsync("SendCommand");
            // The reply comes asynchronously, so the test waits for its "!Done" line before
            // checking the cleared command and the sent and reply lines.
            await Until(() => Lines().Any(l => l.EndsWith(">> !Done System.Unit_Description")));
            Assert.Equal("", console.Command);
            Assert.Contains(Lines(), l => l.EndsWith("<< System.Unit_Description"));
            Assert.Contains(Lines(), l => l.EndsWith(">> System.Unit_Description = StandIn"));

            // Every file prompt gets the temporary path, so the export writes there and must match
            // the log line for line.
            _app.Dialogs.PickFile = title => _file;
            await console.RunAsync("ExportToLog");
            Assert.Equal(Lines(), File.ReadAllLines(_file));
            await console.RunAsync("ClearLog");
            Assert.Empty(log);
        }

        [Fact]
        public async Task UsageIsLoggedOnlyWhileTrackingIsOn()
        {
            _app.Start();
            var usage = (UsageReportingService)Mvx.Resolve<IUsageReportingService>();
            var header = Shown<HeaderViewModel>();
            await header.RunAsync("GoSettings");
            // The Settings page holds the preferences whose tracking switch is flipped below.
            var preferences = ((SettingsPageViewModel)_app.Views.CurrentPage).ObsaLixSettingsViewModel;

            // Going Home while tracking is on is logged, and so is switching tracking off. Going
            // to the Wall Editor afterwards must leave no line.
            preferences.ShouldTrackUsage = true;
            await header.RunAsync("GoHome");
            preferences.ShouldTrackUsage = false;
            await header.RunAsync("GoWallEditor");

            var lines = File.ReadAllLines(usage.UsageFilePath);
            // The file is deleted before the asserts run, so a failing assert does not leave it
            // behind.
            File.Delete(usage.UsageFilePath);
            Assert.Contains(lines, l => l.EndsWith("Header_ShowHome: "));
            Assert.Contains(lines, l => l.EndsWith("Settings_ShouldTrackUsage: False"));
            Assert.DoesNotContain(lines, l => l.Contains("Header_ShowWallEditor"));
        }

        [Fact]
        public async Task BetaBuildLogsUsageWithTrackingOff()
        {
            // Setup's choice when the version's Build is 1 (Setup itself is WPF).
            Mvx.ConstructAndRegisterSingleton<IUsageReportingService, UsageReportingServiceBeta>();
            // The service is registered before Start, so the app resolves the beta service rather
            // than the default one.
            var usage = (UsageReportingService)Mvx.Resolve<IUsageReportingService>();
            _app.Start();

            await Shown<HeaderViewModel>().RunAsync("GoSettings");

            var lines = File.ReadAllLines(usage.UsageFilePath);
            File.Delete(usage.UsageFilePath);
            // Its finalizer would log SessionEnded into a new file.
            GC.SuppressFinalize(usage);
            Assert.Contains(lines, l => l.EndsWith("Header_ShowSettings: "));
        }

        [Fact]
        public async Task ModuleFailureRestartAndAutoLogoutShowTheirDialogs()
        {
            _app.Start();
            await LogInAsync();
            await Home.RunAsync("Pull");
            // From here on, the boot-failure dialog is answered with a restart and every other
            // dialog with "Affirmative".
            _app.Dialogs.Answer = d => d.RunAsync(d is ModuleBootFailedDialogViewModel ? "RestartDevice" : "Affirmative");

            // The device pushes a boot failure for Slot3; the test expects a "Restart Detected"
            // notice and a boot-failure dialog naming that card.
            _device.Raise("MODULE", "STATUS,Slot3,BOOTFAILED");
            await Until(() => Notice("Restart Detected"));
            Assert.Equal("Slot3", _app.Dialogs.Shown.ToArray().OfType<ModuleBootFailedDialogViewModel>().Single().Card.FullName);

            // With this timeout set, a second login is expected to end in an "Auto Logout
            // Detected" notice.
            _device.Set("System.Security.Admin_Timeout", "1");
            await LogInAsync();
            await Until(() => Notice("Auto Logout Detected"));
        }

        [Fact]
        public async Task TitleShowsTheFileTheConnectionThenTheUnitDescription()
        {
            // A named configuration is saved and the app is started with it, so the title first
            // shows the configuration's name.
            var configuration = (CORIOmaster)new C3540ProductServiceVariant().CreateConfiguration();
            configuration.Name = "Lobby";
            await Mvx.Resolve<IConfigurationService>().LoadAsync(configuration);
            await Mvx.Resolve<IConfigurationService>().SaveAsync(_file);
            _app.Start(_file);
            await Until(() => Shown<MainViewModel>().AppTitle.StartsWith("Lobby - ObsaLix v"));

            // With "<Empty>" as the description, the title is expected to show the address; after
            // Pull, the new description replaces it.
            _device.Set("System.Unit_Description", "<Empty>");
            // LogInAsync runs Home's Connect, so the Home page must be shown first.
            await Shown<HeaderViewModel>().RunAsync("GoHome");
            await LogInAsync();
            Assert.StartsWith("127.0.0.1 - ObsaLix v", Shown<MainViewModel>().AppTitle);
            _device.Set("System.Unit_Description", "Lobby Wall");
            await Home.RunAsync("Pull");
            Assert.StartsWith("Lobby Wall - ObsaLix v", Shown<MainViewModel>().AppTitle);
        }

        [Fact]
        public async Task ExitDialogAnsweredCloseEndsWithClose()
        {
            _app.Start();
            // As MainWindow's Closing handler (WPF) shows it.
            var dialog = ObjectCreator.CreateAndStart<ApplicationExitDialogViewModel>();
            _app.Dialogs.Answer = d => d.RunAsync("Close");

            var result = await Mvx.Resolve<IInteractionService>().ShowDialogAsync(dialog);

            // The dialog's result is the button it was answered with.
            Assert.Equal(ApplicationExitDialogButtons.Close, result);
            Assert.Equal("Close ObsaLix", dialog.Title);
        }
    }
}
