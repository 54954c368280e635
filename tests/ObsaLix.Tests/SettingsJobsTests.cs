using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Settings;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The settings pages (jobs 35-50), logged in to the device stand-in from Home.</summary>
    public class SettingsJobsTests : IDisposable
    {
        private StandInDevice _device = new StandInDevice();
        private readonly ProgramHarness _app = new ProgramHarness();

        public SettingsJobsTests()
        {
            _device.Start();
        }

        public void Dispose()
        {
            _device.Dispose();
        }

        /// <summary>The stand-in started again on its seed with lines changed: a device with other hardware or settings.</summary>
        private void Reseed(Func<string, string> edit)
        {
            _device.Dispose();
            var seed = Path.GetTempFileName();
            File.WriteAllLines(seed, File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "seed.txt")).Select(edit));
            _device = new StandInDevice(seedPath: seed);
            _device.Start();
            File.Delete(seed);
        }

        /// <summary>Plays the user in dialogs other than login (message dialogs: the affirmative button).</summary>
        private Func<BaseDialogViewModel, Task> _answer = d => ((BaseViewModel)d).RunAsync("Affirmative");

        /// <summary>Home → Connect (login as admin, Read) → the header's Settings, on the given menu.</summary>
        private async Task<SettingsPageViewModel> OpenSettingsAsync(SettingTypes menu = SettingTypes.General)
        {
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DeviceLastConnectTo = "127.0.0.1";
            _app.Start();
            var home = (HomePageViewModel)_app.Views.CurrentPage;
            _app.Dialogs.Answer = async d =>
            {
                if (d is LoginToDeviceDialogViewModel login)
                {
                    login.Username = StandInDevice.DefaultUser;
                    login.Password = StandInDevice.DefaultPassword;
                    await login.RunAsync("Login");
                    Assert.Null(login.ErrorMessage);
                }
                else if (d is ConnectToDeviceDialogViewModel connect)
                {
                    await connect.RunAsync("Read");
                    Assert.Null(connect.ErrorMessage);
                }
                else
                    await _answer(d);
            };
            await home.RunAsync("Connect");
            Assert.True(Mvx.Resolve<IDeviceManagerService>().DeviceContext.CanPushSettingsAsync);
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoSettings");
            var settings = Assert.IsType<SettingsPageViewModel>(_app.Views.CurrentPage);
            // The user clicks the menu in whichever of the three lists holds it.
            SettingMenu Find(IEnumerable<SettingMenu> menus) => menus.FirstOrDefault(m => m.SettingType == menu);
            if (Find(settings.SettingMenus) != null) settings.SelectedSettingMenu = Find(settings.SettingMenus);
            else if (Find(settings.InformationMenus) != null) settings.SelectedInformationMenu = Find(settings.InformationMenus);
            else settings.SelectedFrontPanelMenu = Find(settings.FrontPanelMenus);
            return settings;
        }

        /// <summary>Runs the action and waits for the Home page it leads to.</summary>
        private async Task ReturnsHomeAsync(Func<Task> action)
        {
            var home = _app.Views.WaitForAsync<HomePageViewModel>();
            await action();
            await home;
        }

        [Fact]
        public async Task GeneralSaveWritesDeviceNameAndEasing()
        {
            var settings = await OpenSettingsAsync();
            var general = settings.GeneralSettingsViewModel;

            general.DeviceName = "Lobby wall";
            general.Preset_Easing = PresetEasing.Off;
            await settings.RunAsync("Save");

            Assert.Equal("\"Lobby wall\"", _device.Get("System.Unit_Description"));
            Assert.Equal("Off", _device.Get("System.Preset_Easing"));
            Assert.Contains("System.SaveSystemSettings()", _device.Received);
            Assert.StartsWith("Lobby wall - ", _app.Views.Shown.OfType<MainViewModel>().Single().AppTitle);
        }

        [Fact]
        public async Task GeneralDeviceNameRules()
        {
            var general = (await OpenSettingsAsync()).GeneralSettingsViewModel;

            general.DeviceName = new string('a', 31);
            Assert.NotEmpty(general.GetErrors(nameof(general.DeviceName)));
            general.DeviceName = "Say \"hi\"";
            Assert.NotEmpty(general.GetErrors(nameof(general.DeviceName)));
            general.DeviceName = new string('a', 30);
            Assert.False(general.HasErrors);
        }

        [Fact]
        public async Task FactoryResetClearsTheChosenPartsAndReturnsHome()
        {
            var settings = await OpenSettingsAsync();
            settings.GeneralSettingsViewModel.DeviceName = "Lobby";
            await settings.RunAsync("Save");
            _answer = async d =>
            {
                if (d is FactoryResetDialogViewModel reset)
                {
                    reset.ShouldResetPresets = reset.ShouldResetPlaylists = reset.ShouldResetIPStreams = false;
                    await reset.RunAsync("Reset");
                }
                else
                    await d.RunAsync("Affirmative");
            };

            await ReturnsHomeAsync(() => settings.GeneralSettingsViewModel.RunAsync("FactoryReset"));

            Assert.True(settings.GeneralSettingsViewModel.FactoryResetSucceeded);
            Assert.Equal("StandIn", _device.Get("System.Unit_Description"));
            Assert.Equal("\"Loop\"", _device.Get("Playlists.Playlist1.Name"));
        }

        [Fact]
        public async Task NetworkSaveAppliesStaticAddressesAndReturnsHome()
        {
            Reseed(line => line.Replace("DHCP.Enabled = Off", "DHCP.Enabled = On"));
            var settings = await OpenSettingsAsync(SettingTypes.Networking);
            var network = settings.NetworkSettingsViewModel;

            network.SelectedNetworkConfiguration = NetworkConfiguration.Static;
            network.IPSubnetMask = "255.255.255.0";
            network.IPGateway = "127.0.0.254";
            await ReturnsHomeAsync(() => settings.RunAsync("Save"));

            Assert.Equal("Off", _device.Get("System.Comms.Ethernet.DHCP.Enabled"));
            Assert.Equal("255.255.255.0", _device.Get("System.Comms.Ethernet.IP_Subnet_Mask"));
            Assert.Equal("127.0.0.254", _device.Get("System.Comms.Ethernet.IP_Gateway"));
        }

        /// <summary>On a device with a real-time clock (it reports its time instead of no value): the Time menu, once it has read the clock.</summary>
        private async Task<SettingsPageViewModel> OpenTimeSettingsAsync()
        {
            Reseed(line => line.StartsWith("System.Time.Time") ? "System.Time.CurrentTime = \"2024/01/01 12:00:00\"" : line);
            var settings = await OpenSettingsAsync();
            var clockRead = new TaskCompletionSource<bool>();
            settings.TimeSettingsViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "NewTime") clockRead.TrySetResult(true); };
            settings.SelectedSettingMenu = settings.SettingMenus.Single(m => m.SettingType == SettingTypes.Time);
            await clockRead.Task;
            return settings;
        }

        [Fact]
        public async Task TimeSaveWritesNewTimeAndNtpAddress()
        {
            var settings = await OpenTimeSettingsAsync();
            var time = settings.TimeSettingsViewModel;
            Assert.True(time.IsRtcPresent);

            time.NewTime = new DateTime(2025, 6, 1, 8, 30, 0);
            time.NtpIpAddress = "127.0.0.2";
            await settings.RunAsync("Save");

            Assert.Equal("\"2025/06/01 08:30:00\"", _device.Get("System.Time.CurrentTime"));
            Assert.Equal("127.0.0.2", _device.Get("System.Time.Ntp.IPAddress"));
            Assert.Equal(new DateTime(2025, 6, 1, 8, 30, 0), time.CurrentTime);
        }

        [Fact]
        public async Task TimeNtpAddressRule()
        {
            var settings = await OpenTimeSettingsAsync();
            var time = settings.TimeSettingsViewModel;

            time.NtpIpAddress = "127.0.0.256";
            Assert.NotEmpty(time.GetErrors(nameof(time.NtpIpAddress)));
            await settings.RunAsync("Save");

            Assert.Equal("<Empty>", _device.Get("System.Time.Ntp.IPAddress"));
        }

        [Fact]
        public async Task UsersSaveWritesNamePasswordTimeoutAndRole()
        {
            var settings = await OpenSettingsAsync(SettingTypes.Users);
            var users = settings.UserSettingsViewModel;

            users.User1Username = "op1";
            users.User1Password = "secret1";
            users.User1ConfirmPassword = "secret1";
            users.IsUser1TimeoutEnabled = true;
            users.User1TimeoutInMinutes = 5;
            users.User1Role = UserRole.PowerUser;
            await settings.RunAsync("Save");

            Assert.Equal("op1", _device.Get("System.Security.User1_Username"));
            Assert.Equal("secret1", _device.Get("System.Security.User1_Password"));
            Assert.Equal("300", _device.Get("System.Security.User1_Timeout"));
            Assert.Equal("PowerUser", _device.Get("System.Security.User1_Role"));
        }

        [Fact]
        public async Task UsersRulesKeepBadNamesAndPasswordsFromTheDevice()
        {
            var settings = await OpenSettingsAsync(SettingTypes.Users);
            var users = settings.UserSettingsViewModel;

            users.User1Username = "1op";
            Assert.NotEmpty(users.GetErrors(nameof(users.User1Username)));
            users.User1Password = "abc";
            Assert.NotEmpty(users.GetErrors(nameof(users.User1Password)));
            users.User1Password = "secret1";
            users.User1ConfirmPassword = "secret2";
            Assert.NotEmpty(users.GetErrors(nameof(users.User1ConfirmPassword)));
            users.User1Role = UserRole.PowerUser;
            await settings.RunAsync("Save");

            Assert.Equal("<Empty>", _device.Get("System.Security.User1_Username"));
            Assert.Null(_device.Get("System.Security.User1_Password"));
        }

        [Fact]
        public async Task BackupThenRestoreReturnsHome()
        {
            var settings = await OpenSettingsAsync(SettingTypes.BackupAndRestore);
            var backup = settings.BackupAndRestoreSettingsViewModel;

            await backup.RunAsync("Backup");
            Assert.True(backup.BackupSucceed);
            _device.Set("System.Unit_Description", "Changed");
            await ReturnsHomeAsync(() => backup.RunAsync("Restore"));

            Assert.True(backup.RestoreSucceed);
            Assert.Equal("StandIn", _device.Get("System.Unit_Description"));
        }

        [Fact]
        public async Task SystemInformationAndConstraintsShowTheDevice()
        {
            var settings = await OpenSettingsAsync(SettingTypes.System);
            var system = settings.SystemInformationViewModel;
            settings.SelectedInformationMenu = settings.InformationMenus.Single(m => m.SettingType == SettingTypes.Constraints);

            Assert.Equal(_device.Get("CORIOmax.Model_Number"), system.ModelNumber);
            Assert.Equal(_device.Get("CORIOmax.Serial_Number"), system.SerialNumber);
            Assert.Equal(_device.Get("CORIOmax.Software_Version"), system.FirmwareVersion);
            Assert.Equal(new Version(_device.Get("System.API_Version")), system.APIVersion);
            Assert.Equal(int.Parse(_device.Get("System.Constraints.MaxCanvases")), settings.ConstraintsViewModel.MaximumVideoWalls);
            Assert.Equal(int.Parse(_device.Get("System.Constraints.MaxStoryboards")), settings.ConstraintsViewModel.MaximumPresets);
        }

        [Fact]
        public async Task ApplicationPreferencesAreStoredAtOnce()
        {
            var settings = await OpenSettingsAsync(SettingTypes.ObsaLix);
            var preferences = settings.ObsaLixSettingsViewModel;
            var recent = Mvx.Resolve<IApplicationService>().ApplicationSettings.RecentFiles;
            var keep = recent.ToList();
            var (unit, log, track) = (preferences.SelectedUnit, preferences.MaxLogMessages, preferences.ShouldTrackUsage);
            try
            {
                preferences.SelectedUnit = DisplayUnits.Millimeters;
                preferences.MaxLogMessages = 123;
                preferences.ShouldTrackUsage = !track;
                await preferences.RunAsync("ClearRecentFiles");

                var stored = Mvx.Resolve<IApplicationSettingsStore>().LoadSettings();
                Assert.Equal(DisplayUnits.Millimeters, stored.EditorDisplayUnits);
                Assert.Equal(123u, stored.MaxLogMessages);
                Assert.Equal(!track, stored.ShouldTrackUsage);
                Assert.Empty(stored.RecentFiles);
            }
            finally
            {
                (preferences.SelectedUnit, preferences.MaxLogMessages, preferences.ShouldTrackUsage) = (unit, log, track);
                keep.ForEach(recent.Add);
            }
        }
    }
}
