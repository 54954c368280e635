using System;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using ObsaLix.Core.Contexts.DeviceStates;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Services;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>A session with the device stand-in on 127.0.0.1:10001, the port the client's TCP connection uses.</summary>
    public class DeviceSessionTests : IDisposable
    {
        private readonly StandInDevice _device = new StandInDevice();
        private readonly IDeviceManagerService _service;

        public DeviceSessionTests()
        {
            new ProgramHarness();
            _device.Start();

            _service = Mvx.Resolve<IDeviceManagerService>();
            // As the login dialog does: the device works on the loaded configuration.
            _service.DeviceContext.Device.Configuration = Mvx.Resolve<IConfigurationService>().Configuration;
        }

        public void Dispose()
        {
            _device.Dispose();
        }

        private Task LoginAsync(string password = StandInDevice.DefaultPassword) =>
            _service.ConnectAsync("127.0.0.1", StandInDevice.DefaultUser, password, false);

        [Fact]
        public async Task ConnectAndLogIn()
        {
            await LoginAsync();

            Assert.IsType<DeviceLoggedInState>(_service.DeviceContext.State);
            Assert.True(_service.DeviceContext.CanPullAsync);
            Assert.Equal(StandInDevice.DefaultUser, _service.DeviceContext.Device.LoggedInUser);
        }

        [Fact]
        public async Task WrongPasswordEndsDisconnectedWithItsReason()
        {
            await Assert.ThrowsAnyAsync<Exception>(() => LoginAsync("wrong"));

            var state = Assert.IsType<DeviceDisconnectedWithReasonState>(_service.DeviceContext.State);
            Assert.IsType<InvalidUsernameOrPasswordReason>(state.Reason);
            Assert.True(_service.DeviceContext.CanConnectAsync);
        }

        [Fact]
        public async Task PullFillsTheConfigurationFromTheDevice()
        {
            await LoginAsync();

            await _service.PullAsync();

            var configuration = Mvx.Resolve<IConfigurationService>().Configuration;
            Assert.Same(_service.DeviceContext.Device.Configuration, configuration);
            Assert.Equal(_device.Get("System.Unit_Description"), configuration.SystemSettings.Unit_Description);
            Assert.Equal(_device.Get("Window1.Alias"), configuration.Windows.First().Alias);
            Assert.IsType<DeviceLoggedInState>(_service.DeviceContext.State);
        }

        [Fact]
        public async Task PushedChangeLandsInTheDevice()
        {
            await LoginAsync();
            await _service.PullAsync();

            Mvx.Resolve<IConfigurationService>().Configuration.Windows.First().Alias = "Pushed";
            await _service.PushAsync();

            Assert.Equal("Pushed", _device.Get("Window1.Alias"));
            Assert.IsType<DeviceLoggedInState>(_service.DeviceContext.State);
        }

        [Fact]
        public async Task LogoutThenDisconnect()
        {
            await LoginAsync();

            await _service.DeviceContext.LogoutAsync();
            Assert.IsType<DeviceConnectedState>(_service.DeviceContext.State);
            Assert.Contains("logout()", _device.Received);

            await _service.DisconnectAsync(false);
            var state = Assert.IsType<DeviceDisconnectedWithReasonState>(_service.DeviceContext.State);
            Assert.IsType<UserActionReason>(state.Reason);
            Assert.IsType<NoConnection>(_service.DeviceContext.Device.Connection);
        }
    }
}
