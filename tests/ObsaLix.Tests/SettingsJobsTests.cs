using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using Maevex.Types;
using ObsaLix.Core;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.ViewModels.Settings;
using ObsaLix.Core.ViewModels.Settings.CardConfiguration;
using ObsaLix.Core.ViewModels.Settings.FrontPanels;
using ObsaLix.WPF.Services;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The settings pages, logged in to the device stand-in from Home.</summary>
    public class SettingsJobsTests : IDisposable
    {
        private StandInDevice _device = new StandInDevice();
        private readonly ProgramHarness _app = new ProgramHarness();

        public SettingsJobsTests()
        {
            // Started before any test body runs, so the command port already answers when a test
            // logs in.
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
            // Every line of seed.txt from the output directory goes through edit. An edit may
            // return several lines joined by "\n". WriteAllLines writes that entry as is, so the
            // seed file gets the extra lines; for example, the factory-reset test turns the
            // storyboard name line into a Name line and a Canvas line.
            File.WriteAllLines(seed, File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "seed.txt")).Select(edit));
            _device = new StandInDevice(seedPath: seed);
            _device.Start();
            File.Delete(seed);
        }

        /// <summary>Plays the user in dialogs other than login (message dialogs: the affirmative button).</summary>
        private Func<BaseDialogViewModel, Task> _answer = d => d.RunAsync("Affirmative");

        /// <summary>Home → Connect (login, Read): the landing page.</summary>
        private async Task LoginAsync(string user = StandInDevice.DefaultUser, string password = StandInDevice.DefaultPassword)
        {
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DeviceLastConnectTo = "127.0.0.1";
            _app.Start();
            var home = (HomePageViewModel)_app.Views.CurrentPage;
            // Set after Start, once Home is the current page. _answer is read each time a dialog
            // is shown, so a test that replaces _answer after this point still has its new handler
            // used.
            _app.Dialogs.Answer = async d =>
            {
                if (d is LoginToDeviceDialogViewModel login)
                {
                    login.Username = user;
                    login.Password = password;
                    await login.RunAsync("Login");
                    // A wrong name or password shows as an ErrorMessage here and fails the test
                    // inside the login dialog.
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
            // Once Connect has finished, the device context must be able to push settings, which
            // every Save below relies on.
            await home.RunAsync("Connect");
            Assert.True(Mvx.Resolve<IDeviceManagerService>().DeviceContext.CanPushSettingsAsync);
        }

        /// <summary>Logged in as admin, the header's Settings on the given menu.</summary>
        private async Task<SettingsPageViewModel> OpenSettingsAsync(SettingTypes menu = SettingTypes.General)
        {
            await LoginAsync();
            // Single also checks that exactly one header was shown during the login.
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoSettings");
            var settings = Assert.IsType<SettingsPageViewModel>(_app.Views.CurrentPage);
            // The user clicks the menu in whichever of the three lists holds it.
            SettingMenu Find(IEnumerable<SettingMenu> menus) => menus.FirstOrDefault(m => m.SettingType == menu);
            // The three lists are tried in order: settings, then information, then front panel. A
            // menu found in none of them leaves SelectedFrontPanelMenu set to null.
            if (Find(settings.SettingMenus) != null) settings.SelectedSettingMenu = Find(settings.SettingMenus);
            else if (Find(settings.InformationMenus) != null) settings.SelectedInformationMenu = Find(settings.InformationMenus);
            else settings.SelectedFrontPanelMenu = Find(settings.FrontPanelMenus);
            return settings;
        }

        /// <summary>Waits (up to 5 s) for what the program does in the background.</summary>
        private static async Task Until(Func<bool> condition)
        {
            // At most 250 polls 20 ms apart, about 5 s. The condition is checked once more after
            // the loop, so a timeout fails the test instead of returning quietly.
            for (var i = 0; i < 250 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition());
        }

        /// <summary>Runs the action and waits for the Home page it leads to.</summary>
        private async Task ReturnsHomeAsync(Func<Task> action)
        {
            // The waiter is registered before the action runs, because WaitForAsync only sees view
            // models shown after it is called. A Home page shown during the action would otherwise
            // be missed, and the wait would time out after 10 s.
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
            // The main window title picks up the saved name as its prefix.
            Assert.StartsWith("Lobby wall - ", _app.Views.Shown.OfType<MainViewModel>().Single().AppTitle);
        }

        [Fact]
        public async Task GeneralDeviceNameRulesThenCancel()
        {
            var settings = await OpenSettingsAsync();
            var general = settings.GeneralSettingsViewModel;

            // 31 characters and a double quote are both rejected. 30 characters pass, so the
            // length limit sits at 30.
            general.DeviceName = new string('a', 31);
            Assert.NotEmpty(general.GetErrors(nameof(general.DeviceName)));
            general.DeviceName = "Say \"hi\"";
            Assert.NotEmpty(general.GetErrors(nameof(general.DeviceName)));
            general.DeviceName = new string('a', 30);
            Assert.False(general.HasErrors);

            await settings.RunAsync("Cancel");
            // Cancel brings back the name read from the device, the seed's "StandIn", in place of
            // the 30 'a's.
            Assert.Equal("StandIn", general.DeviceName);
        }

        [Fact]
        public async Task FactoryResetClearsTheChosenPartsAndReturnsHome()
        {
            // Gives storyboard 1 a name and a canvas, so there is a preset for the reset to clear.
            Reseed(line => line.StartsWith("Stbds.Stbd1.Name") ? "Stbds.Stbd1.Name = \"Morning\"\nStbds.Stbd1.Canvas = Canvas1" : line);
            var settings = await OpenSettingsAsync();
            // The description is changed first, so the reset can be seen to bring it back to
            // StandIn.
            settings.GeneralSettingsViewModel.DeviceName = "Lobby";
            await settings.RunAsync("Save");
            _answer = async d =>
            {
                if (d is FactoryResetDialogViewModel reset)
                {
                    // With all four parts unchecked, Reset cannot run. Playlists then stay
                    // unchosen, so Playlist1 keeps its name "Loop".
                    reset.ShouldResetSettings = reset.ShouldResetPresets = reset.ShouldResetPlaylists = reset.ShouldResetIPStreams = false;
                    Assert.False(reset.CanExecuteReset);
                    reset.ShouldResetSettings = reset.ShouldResetPresets = true;
                    await reset.RunAsync("Reset");
                }
                else
                    await d.RunAsync("Affirmative");
            };

            // The reset takes the program back to Home, which is why the waiter from
            // ReturnsHomeAsync is needed.
            await ReturnsHomeAsync(() => settings.GeneralSettingsViewModel.RunAsync("FactoryReset"));

            Assert.True(settings.GeneralSettingsViewModel.FactoryResetSucceeded);
            Assert.Equal("StandIn", _device.Get("System.Unit_Description"));
            Assert.Equal("<Empty>", _device.Get("Stbds.Stbd1.Name"));
            Assert.Equal("\"Loop\"", _device.Get("Playlists.Playlist1.Name"));
        }

        [Fact]
        public async Task NetworkSaveAppliesStaticAddressesAndReturnsHome()
        {
            // The seed is edited to have DHCP on, so choosing Static is a real change that the
            // save must write.
            Reseed(line => line.Replace("DHCP.Enabled = Off", "DHCP.Enabled = On"));
            var settings = await OpenSettingsAsync(SettingTypes.Networking);
            var network = settings.NetworkSettingsViewModel;

            network.SelectedNetworkConfiguration = NetworkConfiguration.Static;
            network.IPSubnetMask = "255.255.255.0";
            network.IPGateway = "127.0.0.254";
            // Saving network settings leads back to Home.
            await ReturnsHomeAsync(() => settings.RunAsync("Save"));

            Assert.Equal("Off", _device.Get("System.Comms.Ethernet.DHCP.Enabled"));
            Assert.Equal("255.255.255.0", _device.Get("System.Comms.Ethernet.IP_Subnet_Mask"));
            Assert.Equal("127.0.0.254", _device.Get("System.Comms.Ethernet.IP_Gateway"));
        }

        /// <summary>On a device with a real-time clock (it reports its time instead of no value): the Time menu, once it has read the clock.</summary>
        private async Task<SettingsPageViewModel> OpenTimeSettingsAsync()
        {
            // In the plain seed, CurrentTime has no value, which is read as a device without a
            // real-time clock. Here it gets a time.
            Reseed(line => line.StartsWith("System.Time.CurrentTime") ? "System.Time.CurrentTime = \"2024/01/01 12:00:00\"" : line);
            var settings = await OpenSettingsAsync();
            var clockRead = new TaskCompletionSource<bool>();
            // Subscribed before the Time menu is chosen, so the NewTime change raised when the
            // clock is read is not missed.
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

            // Sent as a quoted "yyyy/MM/dd HH:mm:ss" text. For example, 1 June 2025 08:30 becomes
            // "2025/06/01 08:30:00".
            time.NewTime = new DateTime(2025, 6, 1, 8, 30, 0);
            time.NtpIpAddress = "127.0.0.2";
            await settings.RunAsync("Save");

            Assert.Equal("\"2025/06/01 08:30:00\"", _device.Get("System.Time.CurrentTime"));
            Assert.Equal("127.0.0.2", _device.Get("System.Time.Ntp.IPAddress"));
            // After the save, the page's CurrentTime follows the time it wrote.
            Assert.Equal(new DateTime(2025, 6, 1, 8, 30, 0), time.CurrentTime);
        }

        [Fact]
        public async Task TimeOnADeviceWithoutAClockSendsNoTime()
        {
            // Without Reseed, the clock has no value. Saving must leave it as "<No Value>" rather
            // than send a time.
            var settings = await OpenSettingsAsync(SettingTypes.Time);
            Assert.False(settings.TimeSettingsViewModel.IsRtcPresent);

            await settings.RunAsync("Save");

            Assert.Equal("<No Value>", _device.Get("System.Time.CurrentTime"));
        }

        [Fact]
        public async Task TimeNtpAddressRule()
        {
            var settings = await OpenTimeSettingsAsync();
            var time = settings.TimeSettingsViewModel;

            // 256 is out of range for an address part. The Save below still runs, but the NTP
            // address keeps its "<Empty>".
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
            // Entered in minutes and stored in seconds: 5 minutes is written as "300".
            users.User1TimeoutInMinutes = 5;
            users.User1Role = UserRole.PowerUser;
            await settings.RunAsync("Save");

            Assert.Equal("op1", _device.Get("System.Security.User1_Username"));
            Assert.Equal("secret1", _device.Get("System.Security.User1_Password"));
            Assert.Equal("300", _device.Get("System.Security.User1_Timeout"));
            Assert.Equal("PowerUser", _device.Get("System.Security.User1_Role"));
            // Get returns null here, so the save never set the admin password key.
            Assert.Null(_device.Get("System.Security.Admin_Password"));
        }

        [Fact]
        public async Task UsersRulesKeepBadNamesAndPasswordsFromTheDevice()
        {
            var settings = await OpenSettingsAsync(SettingTypes.Users);
            var users = settings.UserSettingsViewModel;

            // Each rule is checked on its own property through GetErrors. Four characters give the
            // "at least 5 characters" error.
            users.User1Username = "1op";
            Assert.NotEmpty(users.GetErrors(nameof(users.User1Username)));
            users.User1Password = "abcd";
            Assert.Contains("at least 5 characters", users.GetErrors(nameof(users.User1Password)).Cast<string>().Single());
            // A matching confirmation does not clear the length error, which stays the only error
            // on User1Password.
            users.User1ConfirmPassword = "abcd";
            Assert.Contains("at least 5 characters", users.GetErrors(nameof(users.User1Password)).Cast<string>().Single());
            users.User1Password = "secret1";
            // Different confirmation text puts its error on the confirm field instead.
            users.User1ConfirmPassword = "secret2";
            Assert.NotEmpty(users.GetErrors(nameof(users.User1ConfirmPassword)));
            users.User1Role = UserRole.PowerUser;
            await settings.RunAsync("Save");

            // With errors left, none of user 1's keys are written: the name stays "<Empty>" and
            // the password key is never set.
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
            // Changed on the device behind the program's back, so the restore can be seen to write
            // back the backed-up "StandIn".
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
            // Moving to Constraints lets both view models be read after they have loaded from the
            // device.
            settings.SelectedInformationMenu = settings.InformationMenus.Single(m => m.SettingType == SettingTypes.Constraints);

            Assert.Equal(_device.Get("CORIOmax.Model_Number"), system.ModelNumber);
            Assert.Equal(_device.Get("CORIOmax.Serial_Number"), system.SerialNumber);
            Assert.Equal(_device.Get("CORIOmax.Software_Version"), system.FirmwareVersion);
            // The API version is compared as a Version, parsed from the device's text.
            Assert.Equal(new Version(_device.Get("System.API_Version")), system.APIVersion);
            Assert.Equal(int.Parse(_device.Get("System.Constraints.MaxCanvases")), settings.ConstraintsViewModel.MaximumVideoWalls);
            Assert.Equal(int.Parse(_device.Get("System.Constraints.MaxStoryboards")), settings.ConstraintsViewModel.MaximumPresets);
        }

        [Fact]
        public async Task ApplicationPreferencesAreStoredAtOnce()
        {
            // From its second start on, the program has its settings read back from the store, here with a recent file.
            var store = Mvx.Resolve<IApplicationSettingsStore>();
            // A recent file is saved to the store, and ApplicationService is registered again so
            // it reads the store as it would on a later start.
            var earlier = store.LoadSettings();
            var keep = earlier.RecentFiles.ToList();
            earlier.RecentFiles.Add(new RecentConfiguration("C3-540", "Lobby", Path.Combine(Path.GetTempPath(), "lobby.cmc"), DateTime.Now));
            store.SaveSettings(earlier);
            Mvx.ConstructAndRegisterSingleton<IApplicationService, ApplicationService>();
            var settings = await OpenSettingsAsync(SettingTypes.ObsaLix);
            var preferences = settings.ObsaLixSettingsViewModel;
            var recent = Mvx.Resolve<IApplicationService>().ApplicationSettings.RecentFiles;
            // The old preferences and recent files are kept here, so the finally can put them back
            // and later tests start from them.
            var (unit, log, track) = (preferences.SelectedUnit, preferences.MaxLogMessages, preferences.ShouldTrackUsage);
            try
            {
                preferences.SelectedUnit = DisplayUnits.Millimeters;
                preferences.MaxLogMessages = 123;
                preferences.ShouldTrackUsage = !track;
                await preferences.RunAsync("ClearRecentFiles");

                // The store is read right after the changes, with no Save run: each preference is
                // stored as soon as it changes. For example, 123 comes back as 123u.
                var stored = Mvx.Resolve<IApplicationSettingsStore>().LoadSettings();
                Assert.Equal(DisplayUnits.Millimeters, stored.EditorDisplayUnits);
                Assert.Equal(123u, stored.MaxLogMessages);
                Assert.Equal(!track, stored.ShouldTrackUsage);
                Assert.Empty(stored.RecentFiles);
            }
            finally
            {
                (preferences.SelectedUnit, preferences.MaxLogMessages, preferences.ShouldTrackUsage) = (unit, log, track);
                // The recent files go back through the service's list, which ClearRecentFiles
                // emptied.
                keep.ForEach(recent.Add);
            }
        }

        [Fact]
        public async Task CertificateInstallRemoveAndEnable()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".p12");
            // A self-signed P-256 certificate named "obsalix-test" is exported as PKCS#12 with the
            // password "pw". It is valid from a day ago to a year ahead.
            using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            using (var certificate = new CertificateRequest("CN=obsalix-test", key, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
                File.WriteAllBytes(file, certificate.Export(X509ContentType.Pkcs12, "pw"));
            var settings = await OpenSettingsAsync(SettingTypes.Certificates);
            var page = settings.CertificateSettingsViewModel;
            string status = null;
            _answer = async d =>
            {
                if (d is InstallUserCertificateDialogViewModel install)
                {
                    await install.RunAsync("StartInstall");
                    status = install.Status;
                    await install.RunAsync("Close");
                }
                else
                    await d.RunAsync("Affirmative");
            };
            // Every open or save box picks the certificate file, whatever its title.
            _app.Dialogs.PickFile = title => file;

            await page.RunAsync("OpenPkcs12File");
            page.Pkcs12Password = "pw";
            await page.RunAsync("InstallUserCertificate");
            // The file is deleted once the install has read it.
            File.Delete(file);
            Assert.Equal("Update successful", status);
            Assert.Equal("obsalix-test", page.UserCertificateName);
            // The page's current certificate name matches the one kept in the configuration.
            Assert.Equal(page.CurrentCertificateName, Mvx.Resolve<IConfigurationService>().Configuration.CertificateSettings.CurrentCertificateSettings.DeepCopy().Name);

            await page.RunAsync("RemoveUserCertificate");
            // Removing the certificate empties its name on the device.
            Assert.Equal("<Empty>", _device.Get("System.Security.Certificates.User.Name"));

            page.UserCertificateEnabled = true;
            // Saving with the user certificate enabled leads back to Home.
            await ReturnsHomeAsync(() => settings.RunAsync("Save"));
            Assert.Equal("On", _device.Get("System.Security.Certificates.User.Enabled"));
        }

        [Fact]
        public async Task UserRoleGatesThePages()
        {
            _device.Dispose();
            _device = new StandInDevice(user: "op1", password: "op1pw");
            _device.Set("System.Security.Admin_Username", "admin");
            _device.Set("System.Security.User1_Username", "op1");
            _device.Start();

            await LoginAsync("op1", "op1pw");

            var security = Mvx.Resolve<IConfigurationService>().Configuration.Security;
            Assert.Equal(UserRole.User, security.CurrentUserRole);
            // A User role lands on the Dashboard, and only the dashboard's token is granted.
            Assert.IsType<DashboardPageViewModel>(_app.Views.CurrentPage);
            Assert.True(security.ValidateUserAccess("DashboardAccessToken"));
            Assert.False(security.ValidateUserAccess("WallEditorAccessToken"));
            Assert.False(security.ValidateUserAccess("SettingsAccessToken"));
        }

        [Fact]
        public async Task SlotStatusApplyWritesConnectorsAndSavesLiveConfig()
        {
            var settings = await OpenSettingsAsync(SettingTypes.SlotStatus);
            // Slot 2's first input is found among the video inputs by its full name.
            var laptop = settings.SlotStatusViewModel.Inputs.OfType<VideoInputConnector>().Single(i => i.FullName == "Slot2.In1");

            laptop.Contrast = 90;
            // Apply writes the connector's values and then saves the live configuration.
            await settings.RunAsync("Apply");

            Assert.Equal("90", _device.Get("Slot2.In1.Contrast"));
            Assert.Contains("System.SaveLiveConfig()", _device.Received);
        }

        [Fact]
        public async Task CardConfigurationAvipNetworkRebootAndRestart()
        {
            var settings = await OpenSettingsAsync(SettingTypes.CardConfiguration);
            // Slot 3 is taken from the rule-based configuration view, which must be the current
            // one.
            var slot = ((RuledBasedConfigurationViewModel)settings.CardConfigurationViewModel.Current).SlotViewModels.Single(s => s.Number == 3);
            _answer = async d =>
            {
                if (d is AvipCardSettingsViewModel avip)
                {
                    // The AVIP dialog reads the card in the background. Its MAC address being set
                    // shows the read is done before anything is edited.
                    await Until(() => avip.MACAddress != null);
                    avip.SelectedNetworkConfiguration = AvipNetworkMode.Static;
                    avip.IPAddress = "127.0.0.30";
                    avip.IPSubnetMask = "255.0.0.0";
                    await avip.RunAsync("SaveAndClose");
                }
                else
                    await d.RunAsync("Affirmative");
            };
            await slot.RunAsync("ConfigureCard");
            // The received lines are polled until SaveLiveConfig arrives, rather than checked at
            // once.
            await Until(() => _device.Received.Contains("System.SaveLiveConfig()"));
            Assert.Equal("Static", _device.Get("Slot3.Networking.Mode"));
            Assert.Equal("127.0.0.30", _device.Get("Slot3.Networking.IP_Address"));

            _answer = async d =>
            {
                // The second ConfigureCard opens the same AVIP dialog, so every dialog here is
                // one.
                var avip = (AvipCardSettingsViewModel)d;
                await avip.RunAsync("RebootModule");
                // The module reboot must reach the device before the device restart is asked for.
                await Until(() => _device.Received.Contains("Slot3.Update.Reboot()"));
                await avip.RunAsync("RestartDevice");
            };
            await slot.RunAsync("ConfigureCard");
            await Until(() => _device.Received.Contains("System.Reset()"));
            // After the reboot and restart, the static address saved earlier is still there.
            Assert.Equal("127.0.0.30", _device.Get("Slot3.Networking.IP_Address"));
        }

        [Fact]
        public async Task PlaylistsRemoveAll()
        {
            var settings = await OpenSettingsAsync(SettingTypes.Playlists);
            var playlists = settings.PlaylistSettingsViewModel;
            // The seed holds one playlist.
            Assert.Equal(1, playlists.TotalUsedPlaylists);

            await playlists.RunAsync("RemoveAllPlaylists");

            // Remove-all deletes the playlist's keys, so Get finds none, and the device is told to
            // clear its saved playlists.
            Assert.Null(_device.Get("Playlists.Playlist1.Name"));
            Assert.Contains("System.ClearSavedPlaylists()", _device.Received);
        }

        [Fact]
        public async Task IPStreamsAddThenRemoveAll()
        {
            var settings = await OpenSettingsAsync(SettingTypes.IPStreamConfiguration);
            var streams = settings.IPStreamConfigurationViewModel;
            // Adding waits until the IP stream provider has finished loading.
            await Until(() => !streams.IPStreamsMediaProviderViewModel.IsLoading);
            _answer = async d =>
            {
                if (d is AddEditIPStreamDialogViewModel add)
                {
                    add.Name = "Camera";
                    add.URL = "rtsp://127.0.0.1/cam";
                    await add.RunAsync("Accept");
                }
                else
                    await d.RunAsync("Affirmative");
            };

            await streams.IPStreamsMediaProviderViewModel.RunAsync("AddIPStream");
            Assert.Equal("Camera", _device.Get("IP_Streams.Stream1.Name"));
            Assert.False(streams.IsRootEmpty);

            await streams.RunAsync("RemoveAllIPStreams");
            // The stream's name is emptied rather than its key removed.
            Assert.Equal("", _device.Get("IP_Streams.Stream1.Name"));
            Assert.True(streams.IsRootEmpty);
        }

        [Fact]
        public async Task Encoder100FoundByAddressRenamedAndStarted()
        {
            var settings = await OpenSettingsAsync(SettingTypes.IPStreamConfiguration);
            var provider = settings.IPStreamConfigurationViewModel.IPStreamsMediaProviderViewModel;
            await Until(() => !provider.IsLoading);
            _answer = async d =>
            {
                if (d is FindEncoder100DialogViewModel find)
                {
                    // The encoder is found by its address, without a scan.
                    find.IPAddress = "127.0.0.100";
                    await find.RunAsync("Accept");
                }
                else if (d is ManageEncoder100DialogViewModel manage)
                {
                    manage.Name = "Lobby";
                    await manage.RunAsync("Apply");
                    Assert.True(manage.SettingsAppliedSuccess);
                    await manage.RunAsync("StartEncoding");
                    await manage.RunAsync("Close");
                }
            };

            await provider.RunAsync("FindEncoder100");
            // The encoder item shows up in the provider in the background after the dialog.
            await Until(() => provider.Items.Any(i => i.Item is Encoder100Item));
            var item = provider.Items.OfType<Encoder100MediaBrowserItemViewModel>().Single();
            await item.RunAsync("ManageDevice");

            // The running unit is found through SV2Client by its host, and its stored friendly
            // name shows that Apply reached it.
            var unit = SV2Client.UnitAccess.Instance.Monitor.Units.Single(u => u.Uri.Host == "127.0.0.100");
            Assert.Equal("Lobby", ((EncoderSettingsData)((ContextData)unit.Context).Settings).FriendlyName);
            // The model follows the running unit: Stop is offered, Start is not.
            await Until(() => item.Item.Encoder.State == Encoder100EncoderState.Encoding);
            Assert.True(item.CanStopEncoding);
            Assert.False(item.CanStartEncoding);
        }

        /// <summary>A C3-503, which has a front panel: its settings and two buttons.</summary>
        private static string FrontPanelDevice(string line) => line != "CORIOmax.Model_Number = C3-540" ? line : string.Join("\n",
            "CORIOmax.Model_Number = C3-503", "FrontPanel.Lock = Off", "FrontPanel.Brightness = 100",
            "FrontPanel.Buttons.Button1.Preset = 1", "FrontPanel.Buttons.Button1.Input = NULL", "FrontPanel.Buttons.Button1.Window = 0",
            "FrontPanel.Buttons.Button2.Preset = 2", "FrontPanel.Buttons.Button2.Input = NULL", "FrontPanel.Buttons.Button2.Window = 0");

        [Fact]
        public async Task FrontPanelButtonMappingRuleAndSave()
        {
            // Turns the seed into a C3-503 with front-panel settings and two buttons.
            Reseed(FrontPanelDevice);
            var settings = await OpenSettingsAsync(SettingTypes.FrontPanelMapping);
            var mapping = settings.FrontPanelMappingViewModel;
            // The buttons in the preset mode are the ones mapped to storyboards.
            var presets = mapping.Modes.OfType<PresetModeViewModel>().Single().Buttons;

            // Two buttons on the same storyboard cannot be saved.
            presets[1].StoryboardIndex = presets[0].StoryboardIndex;
            Assert.False(mapping.CanSaveButtonMapping);
            presets[0].StoryboardIndex = 2;
            presets[1].StoryboardIndex = 3;
            Assert.True(mapping.CanSaveButtonMapping);
            await mapping.RunAsync("SaveButtonMapping");

            // The device numbers presets one above the index: index 2 is written as "3" and index
            // 3 as "4".
            Assert.Equal("3", _device.Get("FrontPanel.Buttons.Button1.Preset"));
            Assert.Equal("4", _device.Get("FrontPanel.Buttons.Button2.Preset"));
            Assert.Contains("System.SaveFrontPanel()", _device.Received);
        }

        [Fact]
        public async Task FrontPanelSettingsSaveBrightness()
        {
            Reseed(FrontPanelDevice);
            var settings = await OpenSettingsAsync(SettingTypes.FrontPanelSettings);
            var panel = settings.FrontPanelSettingsViewModel;
            // The C3-503 seed offers front-panel brightness.
            Assert.True(panel.SupportsFrontPanelBrightness);

            panel.FrontPanel.Brightness = 40;
            // Saving writes the brightness and then saves the front panel on the device.
            await panel.RunAsync("SaveFrontPanelSettings");

            Assert.Equal("40", _device.Get("FrontPanel.Brightness"));
            Assert.Contains("System.SaveFrontPanel()", _device.Received);
        }
    }
}
