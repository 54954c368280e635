using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using ObsaLix.WPF.Networking;
using ObsaLix.WPF.Stores;
using ObsaLix.WPF.Stores.IO;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The WPF project's platform classes that touch no WPF type: stores, TCP connection.</summary>
    public class PlatformTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        public PlatformTests()
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void SavedSettingsLoadBack()
        {
            var store = new ApplicationSettingsStore();
            var settings = store.LoadSettings();
            var maxLogMessages = settings.MaxLogMessages;
            settings.DeviceLastConnectTo = "127.0.0.1";
            settings.MaxLogMessages = maxLogMessages + 1;
            store.SaveSettings(settings);

            var loaded = store.LoadSettings();
            loaded.MaxLogMessages = maxLogMessages;
            store.SaveSettings(loaded);

            Assert.Equal("127.0.0.1", loaded.DeviceLastConnectTo);
            Assert.Equal(maxLogMessages + 1, settings.MaxLogMessages);
            Assert.Equal(maxLogMessages, store.LoadSettings().MaxLogMessages);
        }

        [Fact]
        public void FileWrittenReadsBack()
        {
            var store = new FileStore();
            using (var writer = new StreamWriter(store.OpenFileWrite(_file)))
                writer.Write("first version, longer");
            using (var writer = new StreamWriter(store.OpenFileWrite(_file)))
                writer.Write("second");

            Assert.True(store.FileExists(_file));
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), store.FileName(_file));
            using (var reader = new StreamReader(store.OpenFileRead(_file)))
                Assert.Equal("second", reader.ReadToEnd());
        }

        [Fact]
        public async Task LineSentAndAnsweredOverTcp()
        {
            using (var device = new StandInDevice(port: 0))
            {
                device.Start();
                var connection = new EthernetConnection("127.0.0.1", device.Port);
                await connection.ConnectAsync();

                await connection.WriteLineAsync("System.API_Version", CancellationToken.None);
                var line = await connection.ReadLineAsync(CancellationToken.None);

                Assert.Equal("System.API_Version = " + device.Get("System.API_Version") + "\r\n", line);
                await connection.DisconnectAsync();
            }
        }
    }
}
