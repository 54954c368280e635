using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using ObsaLix.Core;
using ObsaLix.Core.CORIOdiscover;
using ObsaLix.Core.CORIOdiscover.Device;
using ObsaLix.Core.Contexts.DeviceStates;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>
    /// From the program's start, through Home, its dialogs and the pages they open.
    /// Plain start with and without a file is in ProgramStartTests.
    /// </summary>
    public class StartConnectionFileJobsTests : IDisposable
    {
        private readonly StandInDevice _device = new StandInDevice();
        private readonly ProgramHarness _app = new ProgramHarness();
        /// <summary>
        /// Last error shown by a login or connect dialog; null while every dialog succeeds.
        /// </summary>
        private string _error;
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cmc");

        public StartConnectionFileJobsTests()
        {
            _device.Start();
            // As a user's earlier login left it.
            Settings.DeviceLastConnectTo = "127.0.0.1";
            _app.Start();
        }

        public void Dispose()
        {
            _device.Dispose();
            File.Delete(_file);
            // The entry passed to Remove is built on the same path; its other fields are null or
            // the current time.
            Settings.RecentFiles.Remove(new RecentConfiguration(null, null, _file, DateTime.Now));
        }

        /// <summary>
        /// These properties resolve on every read, so they show the state left by the last command.
        /// </summary>
        private static IApplicationSettings Settings => Mvx.Resolve<IApplicationService>().ApplicationSettings;
        private static CORIOmaster Configuration => Mvx.Resolve<IConfigurationService>().Configuration;
        private static DeviceStateBase State => Mvx.Resolve<IDeviceManagerService>().DeviceContext.State;
        /// <summary>
        /// The cast throws unless Home is the current page, so tests run GoHome before using it
        /// again.
        /// </summary>
        private HomePageViewModel Home => (HomePageViewModel)_app.Views.CurrentPage;

        /// <summary>
        /// The user logs in with the password, then ends the connect dialog with the button; notices are dismissed.
        /// An error a dialog shows is kept in _error, and the user then leaves that dialog.
        /// </summary>
        private void Answer(string password, string button)
        {
            // The harness calls this for each dialog it shows; dialog types not listed are left
            // unanswered.
            _app.Dialogs.Answer = async d =>
            {
                switch (d)
                {
                    case LoginToDeviceDialogViewModel login:
                        login.Username = StandInDevice.DefaultUser;
                        login.Password = password;
                        await login.RunAsync("Login");
                        _error = login.ErrorMessage;
                        // A failed login is cancelled, so the connect dialog never opens and the
                        // program stays disconnected.
                        if (_error != null)
                            await login.RunAsync("Cancel");
                        break;
                    case ConnectToDeviceDialogViewModel connect:
                        await connect.RunAsync(button);
                        _error = connect.ErrorMessage;
                        // After a failed button, Connect ends the dialog so the awaited command
                        // can finish.
                        if (_error != null)
                            await connect.RunAsync("Connect");
                        break;
                    case MessageDialogViewModel message:
                        await message.RunAsync("Affirmative");
                        break;
                }
            };
        }

        /// <summary>Home: Connect, log in, Read; the landing page is shown.</summary>
        private async Task<WallEditorPageViewModel> ReadFromHomeAsync()
        {
            Answer(StandInDevice.DefaultPassword, "Read");
            // Waiting starts before Connect, because the page can be shown before the command
            // returns.
            var landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await Home.RunAsync("Connect");
            // The message argument puts the dialog's error text into the failure report.
            Assert.True(_error == null, _error);
            return await landing;
        }

        [Fact]
        public async Task ConnectAndLogInFromHome()
        {
            // Cleared first, so the check below proves the login itself stored the user name.
            Settings.ConnectToDeviceLastUsername = "";
            Answer(StandInDevice.DefaultPassword, "Connect");

            await Home.RunAsync("Connect");

            Assert.Equal("127.0.0.1", _app.Dialogs.Shown.OfType<LoginToDeviceDialogViewModel>().Single().Host);
            // The configuration is blank: there is nothing to Send.
            Assert.False(_app.Dialogs.Shown.OfType<ConnectToDeviceDialogViewModel>().Single().Commands["Send"].CanExecute(null));
            Assert.IsType<DeviceLoggedInState>(State);
            Assert.Equal(StandInDevice.DefaultUser, Settings.ConnectToDeviceLastUsername);
            Assert.IsType<HomePageViewModel>(_app.Views.CurrentPage);
        }

        [Fact]
        public async Task WrongPasswordShowsTheErrorAndStaysDisconnected()
        {
            Answer("wrong", "Connect");

            await Home.RunAsync("Connect");

            Assert.Equal("Invalid Username or Password", _error);
            // With login cancelled, no connect dialog was ever shown.
            Assert.Empty(_app.Dialogs.Shown.OfType<ConnectToDeviceDialogViewModel>());
            Assert.IsAssignableFrom<DeviceDisconnectedState>(State);
            // After the failure, Connect can be run again.
            Assert.True(Home.CanExecuteConnect);
        }

        [Fact]
        public async Task ReadLandsOnTheProductPage()
        {
            var page = await ReadFromHomeAsync();

            Assert.Same(page, _app.Views.CurrentPage);
            Assert.Equal(_device.Get("System.Unit_Description"), Configuration.SystemSettings.Unit_Description);
            Assert.Equal(_device.Get("Window1.Alias"), Configuration.Windows.First().Alias);

            // Read again from Home.
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoHome");
            // Changed on the device after the first read, so only a second read brings Again into
            // the configuration.
            _device.Set("Window1.Alias", "Again");
            var landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await Home.RunAsync("Pull");
            await landing;
            Assert.Equal("Again", Configuration.Windows.First().Alias);
        }

        [Fact]
        public async Task SaveLiveConfigOnTheDevice()
        {
            var page = await ReadFromHomeAsync();
            Assert.True(page.CanExecuteSaveLiveConfig);

            await page.RunAsync("SaveLiveConfig");

            Assert.Contains("System.SaveLiveConfig()", _device.Received);
            Assert.Equal("Save Live Configuration on your device", _app.Dialogs.Shown.OfType<MessageDialogViewModel>().Last().Title);
        }

        [Fact]
        public async Task DisconnectThenSendOnTheNextLogin()
        {
            await ReadFromHomeAsync();
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoHome");

            await Home.RunAsync("Disconnect");

            Assert.Contains("logout()", _device.Received);
            Assert.IsAssignableFrom<DeviceDisconnectedState>(State);
            Assert.Equal("Disconnected from your device", _app.Dialogs.Shown.OfType<MessageDialogViewModel>().Last().Title);
            Assert.True(Home.CanExecuteConnect);

            // Edited offline, then sent on the next login.
            Configuration.Windows.First().Alias = "Offline";
            // The Send button sends the offline edit to the device instead of reading over it.
            Answer(StandInDevice.DefaultPassword, "Send");
            var landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await Home.RunAsync("Connect");
            Assert.True(_error == null, _error);
            await landing;
            // The device now holds the alias set offline.
            Assert.Equal("Offline", _device.Get("Window1.Alias"));
        }

        [Fact]
        public async Task DiscoveryListsTheStandInAndLogsInToIt()
        {
            var discover = Home.CORIOdiscoverViewModel;
            Assert.NotNull(discover.SerialPorts);

            // Discovery stays running until the harness ends it, which lets the running flag be
            // checked in between.
            discover.RefreshDeviceList();
            Assert.True(discover.IsDiscoveringDevices);
            _app.Discovery.End();

            Assert.False(discover.IsDiscoveringDevices);
            Assert.False(discover.IsNoDevicesFound);
            var found = discover.DeviceCollection.Single();
            Answer(StandInDevice.DefaultPassword, "Connect");
            // The command is run with the device that was also set as selected.
            discover.SelectedDevice = found;
            await discover.RunAsync("EthernetItemSelectedChanged", found);

            Assert.Equal("127.0.0.1", _app.Dialogs.Shown.OfType<LoginToDeviceDialogViewModel>().Single().Host);
            Assert.IsType<DeviceLoggedInState>(State);
        }

        [Fact]
        public async Task NewConfigurationFromTheEditor()
        {
            await Home.RunAsync("ConfigurationNew");
            var editor = Assert.IsType<ConfigurationEditorPageViewModel>(_app.Views.CurrentPage);
            // Local helpers find a slot by its number and the first card of type T that slot
            // supports.
            SlotViewModel Slot(int number) => editor.Current.SlotViewModels.First(s => s.Number == number);
            Card Pick<T>(int number) => Slot(number).SupportedCards.First(c => c is T);

            // Inputs fill the first slots and outputs the last ones: an input in the last slot breaks the rules.
            Slot(1).Card = Pick<InputCard>(1);
            Slot(16).Card = Pick<InputCard>(16);
            // Both the slot and the whole editor report the error until slot 16 holds an output
            // card.
            Assert.True(Slot(16).HasError);
            Assert.True(editor.HasError);
            Slot(16).Card = Pick<OutputCard>(16);
            Assert.False(editor.HasError);
            editor.ConfigurationName = "Foyer";

            // Any page type is awaited, so a wrong landing page fails the type check below instead
            // of hanging the wait.
            var landing = _app.Views.WaitForAsync<IMvxPageViewModel>();
            await editor.RunAsync("Accept");

            Assert.IsType<WallEditorPageViewModel>(await landing);
            Assert.Equal("Foyer", Configuration.Name);
            // Accepting fills the configuration's resources, including this resolution.
            Assert.Contains(Configuration.Resources.Resolutions, r => r.Name == "3840x2160p60");
            Assert.IsAssignableFrom<OutputCard>(Configuration.Slots.First(s => s.Number == 16).Card);
        }

        [Fact]
        public async Task SaveToFileThenOpenItAndFromRecentFiles()
        {
            await Home.RunAsync("ConfigurationNew");
            var landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await ((ConfigurationEditorPageViewModel)_app.Views.CurrentPage).RunAsync("Accept");
            var page = await landing;
            Configuration.Windows.First().Alias = "Saved";

            // The picker ignores its title and returns the temporary path.
            _app.Dialogs.PickFile = title => _file;
            await page.RunAsync("SaveConfiguration");

            Assert.True(File.Exists(_file));
            // Saving renames the configuration after the file name without its extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), Configuration.Name);
            var recent = Settings.RecentFiles.First();
            Assert.Equal(_file, recent.FilePath);

            // Open it from Home, then from the recent files.
            var header = _app.Views.Shown.OfType<HeaderViewModel>().Single();
            await header.RunAsync("GoHome");
            // Renamed before each load, so the name check below proves the file's contents were
            // read back.
            Configuration.Name = "Other";
            landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await Home.RunAsync("ConfigurationLoad");
            await landing;
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), Configuration.Name);
            Assert.Equal("Saved", Configuration.Windows.First().Alias);

            await header.RunAsync("GoHome");
            Configuration.Name = "Other";
            Home.SelectedRecentFile = recent;
            landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await Home.RunAsync("LoadRecentFile");
            await landing;
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), Configuration.Name);

            // The file gone, its entry is removed.
            await header.RunAsync("GoHome");
            File.Delete(_file);
            Home.SelectedRecentFile = recent;
            // With the file deleted, loading removes its entry and Home stays the current page.
            await Home.RunAsync("LoadRecentFile");
            Assert.DoesNotContain(recent, Home.RecentFiles);
            Assert.IsType<HomePageViewModel>(_app.Views.CurrentPage);
        }
    }
}
