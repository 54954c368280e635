/*
 * Keeps the device's Ethernet settings and their DHCP sub-settings in step with the device, in
 * both directions. A push writes the Ethernet settings object and then its DHCP object with two
 * separate PutObject calls. A pull reads each one with a ReadMessage, wraps the response in an
 * XElement and deserialises it into the same configuration objects.
 */
using System;
using System.Threading.Tasks;

using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class EthernetController : PushPullController, IEthernetController
    {
        #region IPushable
        public override int PullOrder => 300;
        public override int PushOrder => 300;
        #endregion
        #region Controller
        protected override async Task OnPushAsync()
        {
            // The parent settings are written and awaited before the DHCP put starts, so the two
            // writes never overlap.
            await Device.PutObject(
                item: Device.Configuration.EthernetSettings);

            await Device.PutObject(
                item: Device.Configuration.EthernetSettings.DHCPSettings);
        }
        protected override async Task OnPullAsync()
        {
            // The DHCP object is reached through EthernetSettings, so it is read after the parent
            // settings have been deserialised.
            await GetEthernetAsync();
            await GetEthernetDHCPAsync();
        }
        #endregion

        public async Task GetEthernetAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = $"System.Comms.Ethernet" });
            var element = Device.MakeXElement("EthernetSettings", result);
            Device.Configuration.EthernetSettings.Deserialise(element, Device, Device.Configuration);
        }

        public async Task GetEthernetDHCPAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = $"System.Comms.Ethernet.DHCP" });
            var element = Device.MakeXElement("DHCPSettings", result);
            Device.Configuration.EthernetSettings.DHCPSettings.Deserialise(element, Device, Device.Configuration);
        }

        /// <summary>
        /// The response is awaited but not used, so this call finishes only once the device answers
        /// the restart command.
        /// </summary>
        public async Task RestartEthernet()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = $"System.Comms.Ethernet.RestartEthernet()" });
        }
    }
}
