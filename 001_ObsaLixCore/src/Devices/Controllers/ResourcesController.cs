/*
 * Reads the device's resolution list into Device.Configuration.Resources and writes custom
 * resolutions back. A pull runs GetAsync, which clears the list, reads the Resolutions index and
 * then, for each numbered entry, reads that resolution, builds it through ModelBuilder and
 * deserialises it from an XML element. A push sends each custom resolution through
 * Device.PutObject, one after another. Save sends a separate save command.
 */
using ObsaLix.Core.Model;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ObsaLix.Core.Devices.Controllers
{
    public class ResourcesController : PushPullController, IResourcesController
    {
        public override int PullOrder => 400;

        public override int PushOrder => 400;

        protected override async Task OnPullAsync()
        {
            await GetAsync();
        }

        protected override async Task OnPushAsync()
        {
            await PutAsync();
        }

        public async Task GetAsync()
        {
            this.Device.Configuration.Resources.Resolutions.Clear();
            var response = await MessageProcessor.SendWaitResponseAsync(new Messaging.Messages.ReadMessage
            {
                CommandText = "Resolutions"                
            });
            foreach (var item in response.Response)
            {
                int resolutionNumber;
                // Index items that do not parse as a numbered Resolution are skipped, not read.
                if (Device.TryGetItemNumber(item, "Resolution", out resolutionNumber))
                {
                    var resolution = await GetAsync(resolutionNumber);
                    this.Device.Configuration.Resources.Resolutions.Add(resolution);
                }
            }
        }

        public async Task<Resolution> GetAsync(int number)
        {
            // Retries are enabled only for numbers below 1000, so resolution 5 is retried and 1000
            // is not.
            var messageType = string.Format(Model.Resolution.NameFormat, number);
            var response = await MessageProcessor.SendWaitResponseAsync(new Messaging.Messages.ReadMessage
            {
                CommandText = messageType
            }, retry: number < 1000);
            var result = this.ModelBuilder.Create<Resolution>(ObsaLix.Core.Model.ModelBuilderArgs.ForCORIOmasterConfiguration(Device.Configuration));
            var responseElem = Device.MakeXElement("Resolution", response);
            // Attaches the requested number so Deserialise receives it alongside the response
            // content.
            responseElem.Add(new XAttribute("Number", number));
            result.Deserialise(responseElem, Device, Device.Configuration);
            return result;
        }

        public async Task PutAsync()
        {
            foreach (var item in Device.Configuration.Resources.Resolutions)
            {
                // Only custom resolutions are written back; the others stay as read from the
                // device.
                if (item.IsCustom)
                {
                    await PutAsync(item);
                }
            }
        }

        public Task PutAsync(Resolution item)
        {
            return Device.PutObject(item);
        }

        /// <summary>
        /// Saves the resources.
        /// </summary>
        public async Task Save()
        {
            // Sent once, with retries disabled.
            await MessageProcessor.SendWaitResponseAsync(new Messaging.Messages.CommandMessage { CommandText = "System.SaveResources()" }, retry: false);
        }
    }
}
