/*
 * Reads and writes the device's security configuration. A pull deserialises a "System.Security"
 * read into Configuration.Security, then sets CurrentUser from a separate read. A push writes the
 * whole Security object back in one PutObject call.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class SecurityController : PushPullController, ISecurityController
    {
        public override int PullOrder => 200;
        public override int PushOrder => 200;

        protected override async Task OnPullAsync()
        {
            await GetAsync();
        }
        protected override Task OnPushAsync()
        {
            return PutAsync();
        }

        public async Task GetAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = $"System.Security" });
            var element = Device.MakeXElement("Security", result);
            Device.Configuration.Security.Deserialise(element, Device, Device.Configuration);

            result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = $"CurrentUser" });
            // The greedy pattern keeps only the text after the last dot, so "x.y.z" gives "z".
            // With no dot the match fails and CurrentUser keeps its previous value.
            var username = Regex.Match(result.GetValue("CurrentUser"), $@".*[.](?<VALUE>.*)$");
            if (username.Success)
                Device.Configuration.Security.CurrentUser = username.Groups["VALUE"].Value;
        }

        public Task PutAsync()
        {
           return Device.PutObject(item: Device.Configuration.Security);
        }
    }
}
