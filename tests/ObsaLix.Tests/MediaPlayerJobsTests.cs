using System;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Settings;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The media player on the stand-in's Media4K card (Slot3): jobs 51-54, logged in from Home.</summary>
    public class MediaPlayerJobsTests : IDisposable
    {
        private readonly StandInDevice _device = new StandInDevice();
        private readonly ProgramHarness _app = new ProgramHarness();

        public MediaPlayerJobsTests()
        {
            _device.Start();
        }

        public void Dispose()
        {
            _device.Dispose();
        }

        /// <summary>Home, Connect: log in to 127.0.0.1 as admin and Read, which lands on the wall editor.</summary>
        private async Task<WallEditorPageViewModel> LoginAndReadAsync()
        {
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DeviceLastConnectTo = "127.0.0.1";
            _app.Start();
            _app.Dialogs.Answer = async d =>
            {
                if (d is LoginToDeviceDialogViewModel login)
                {
                    login.Username = StandInDevice.DefaultUser;
                    login.Password = StandInDevice.DefaultPassword;
                    await login.RunAsync("Login");
                }
                else
                    await d.RunAsync("Read");
            };
            var landing = _app.Views.WaitForAsync<WallEditorPageViewModel>();
            await ((HomePageViewModel)_app.Views.CurrentPage).RunAsync("Connect");
            return await landing;
        }

        /// <summary>Runs the command that opens the manager; the user works in it (use), then closes it.</summary>
        private async Task<ManagePlaylistsDialogViewModel> ManageAsync(Func<Task> open, Func<ManagePlaylistsDialogViewModel, Task> use)
        {
            ManagePlaylistsDialogViewModel manager = null;
            _app.Dialogs.Answer = async d =>
            {
                manager = (ManagePlaylistsDialogViewModel)d;
                await use(manager);
                await manager.RunAsync("Close");
            };
            await open();
            return manager;
        }

        /// <summary>Settings, Module Configuration: the media card's slot.</summary>
        private async Task<SlotViewModel> Slot3Async()
        {
            await _app.Views.Shown.OfType<HeaderViewModel>().Single().RunAsync("GoSettings");
            var settings = (SettingsPageViewModel)_app.Views.CurrentPage;
            settings.SelectedSettingMenu = settings.SettingMenus.Single(m => m.SettingType == SettingTypes.CardConfiguration);
            return settings.CardConfigurationViewModel.Current.SlotViewModels.Single(s => s.Number == 3);
        }

        /// <summary>Logged in, Slot3's Manage Player for channel 1 (Slot3.In1).</summary>
        private async Task<ManagePlaylistsDialogViewModel> ManageChannel1Async(Func<ManagePlaylistsDialogViewModel, Task> use)
        {
            await LoginAndReadAsync();
            var slot = await Slot3Async();
            return await ManageAsync(() => slot.RunAsync("ManagePlayer", "1"), use);
        }

        /// <summary>Waits until the condition holds (the lists fill from the device in the background).</summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        private static string[] Names(dynamic provider) => ((System.Collections.IEnumerable)provider.Items).Cast<dynamic>().Select(i => (string)i.Item.Name).ToArray();

        [Fact]
        public async Task ManagerOpensForAWindowsInputAndFromTheCardConfiguration()
        {
            _device.Set("Window1.Input", "Slot3.In2");
            var wallEditor = await LoginAndReadAsync();
            var window = wallEditor.CurrentVideoWall.Sources.Single();

            var fromWindow = await ManageAsync(() => window.RunAsync("ManagePlaylists"), async manager =>
            {
                // The browser opens on the USB drive; the internal drive lists its folders first.
                await Until(() => Names(manager.MediaBrowser.SelectedItem).Length == 1);
                manager.MediaBrowser.SelectedItem = manager.MediaBrowser.ProvidersViewModels.OfType<InternalStorageMediaProviderViewModel>().Single();
                await Until(() => Names(manager.MediaBrowser.SelectedItem).Length == 2);
            });
            Assert.Equal("Slot3.In2", fromWindow.Channel.FullName);
            Assert.True(fromWindow.IsModuleReady);
            Assert.Contains("Slot3.Storage.USB.ListDirectory(\"/usb0\",14,0,1)", _device.Received);
            Assert.Contains("Slot3.Storage.Local.ListDirectory(\"/usr0\",1,0,1)", _device.Received);

            var slot = await Slot3Async();
            var fromCard = await ManageAsync(() => slot.RunAsync("ManagePlayer", "1"), manager => manager.RunAsync("RebootModule"));
            Assert.Equal("Slot3.In1", fromCard.Channel.FullName);
            Assert.Contains("Slot3.Update.Reboot()", _device.Received);
        }
    }
}
