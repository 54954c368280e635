/*
 * Keeps the device's IP streams and the configuration in step. A pull reads the list of stream
 * names, turns each name into a number, reads that one stream and deserialises it into a model. A
 * push writes each stream in the list back, one at a time. The Name and URL attributes pass
 * through a quote converter on the way in and out, and received XML gets the same post-processing
 * as written items. A separate command clears the saved streams on the device.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class IPStreamsController : PushPullController, IIPStreamsController
    {
        public override int PullOrder
        {
            get
            {
                return 410;
            }
        }

        public override int PushOrder
        {
            get
            {
                return 410;
            }
        }

        /// <summary>
        /// Pull and push each hand off to the GetAsync and PutAsync overloads that cover the whole
        /// list.
        /// </summary>
        protected async override Task OnPullAsync()
        {
            await GetAsync(); // Pull the IP Streams
        }

        protected async override Task OnPushAsync()
        {
            await PutAsync();
        }

        /// <summary>
        /// The list is cleared before reading, so a failure part-way through leaves it only partly
        /// filled.
        /// </summary>
        public async Task GetAsync()
        {
            // Clear the existing list
            this.Device.Configuration.Resources.IPStreams.Clear();

            // Get the list of IP Stream names
            IMessage lResponse =  await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = "IP_Streams" });

            foreach (string lIPStreamName in lResponse.Response)
            {
                // Get the IP stream number
                int lIPStreamNumber;
                // Names for which TryGetItemNumber fails are skipped, not treated as errors.
                if (this.Device.TryGetItemNumber(lIPStreamName, "Stream", out lIPStreamNumber))
                {
                    // Get the item
                    Model.IPStream lIPStream = await GetAsync(lIPStreamNumber);

                    // Add to the list
                    this.Device.Configuration.Resources.IPStreams.Add(lIPStream);
                }
            }
        }

        public async Task<Model.IPStream> GetAsync(int number)
        {
            // The stream number is filled into Model.IPStream.NameFormat to build the read command
            // for that single stream.
            string lCommand = String.Format(Model.IPStream.NameFormat, number);
            IMessage lResponse = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = lCommand });

            Model.IPStream lIPStream = this.ModelBuilder.Create<Model.IPStream>(new Data.CustomTypeArguments<CORIOmaster>(this.Device.Configuration));
            System.Xml.Linq.XElement lXML = Device.MakeXElement("Stream", lResponse);
            // The requested number is added as an attribute, so Deserialise can read it from the
            // XML along with the properties that came back.
            lXML.Add(new System.Xml.Linq.XAttribute("Number", number));

            // Applies the same Name and URL conversion that PutAsync passes as its post-processing
            // action, before the model reads the values.
            PostProcessIPStreamProperties(lXML);

            lIPStream.Deserialise(lXML, Device, Device.Configuration);
            return lIPStream;
        }

        public async Task PutAsync(bool autoAccept = false)
        {
            foreach (Model.IPStream lIPStream in this.Device.Configuration.Resources.IPStreams)
            {
                // Each stream is awaited in list order, one at a time; an exception stops the
                // remaining streams from being written.
                await PutAsync(lIPStream, autoAccept);
            }
        }

        /// <summary>
        /// Writes the IP stream to the device
        /// </summary>
        /// <param name="item"></param>
        public Task PutAsync(Model.IPStream item, bool autoAccept = false)
        {
            return Device.PutObject(item,
                xItem => 
                {
                    // The pre-processing step converts only the Name attribute, through
                    // ConvertFrom; the post-processing step also converts URL and uses ConvertTo.
                    PreProcessIPStreamProperties(xItem);
                },
                // PostProcessingAction: We need to replace items that should be quote escaped
                xItem => 
                {
                    PostProcessIPStreamProperties(xItem);
                }, 
                autoAccept);
        }

        private static void PreProcessIPStreamProperties(System.Xml.Linq.XElement xIPStream)
        {
            System.Xml.Linq.XAttribute lNameAttribute = xIPStream.Attribute("Name");
            // An element with no Name attribute is left unchanged; each attribute check below
            // works the same way.
            if (lNameAttribute != null)
            {
                QuoteStringTypeConverter lConverter = new QuoteStringTypeConverter();
                lNameAttribute.Value = lConverter.ConvertFrom(lNameAttribute.Value);
            }
        }

        private static void PostProcessIPStreamProperties(System.Xml.Linq.XElement xIPStream)
        {
            // We need to replace items that should be quote escaped
            System.Xml.Linq.XAttribute lNameAttribute = xIPStream.Attribute("Name");
            if (lNameAttribute != null)
            {
                QuoteStringTypeConverter lConverter = new QuoteStringTypeConverter();
                lNameAttribute.Value = (string)lConverter.ConvertTo(lNameAttribute.Value);
            }

            // We need to replace items that should be quote escaped
            System.Xml.Linq.XAttribute lURLAttribute = xIPStream.Attribute("URL");
            if (lURLAttribute != null)
            {
                QuoteStringTypeConverter lConverter = new QuoteStringTypeConverter();
                lURLAttribute.Value = (string)lConverter.ConvertTo(lURLAttribute.Value);
            }
        }

        public async Task ClearSavedAsync()
        {
            IMessage lResponse = await MessageProcessor.SendWaitResponseAsync(new CommandMessage() { CommandText = "System.ClearSavedIPStreams()" });
            if (lResponse.HasErrors)
            {
                // Any error is raised as a FactoryResetFailedException that carries the first
                // error's description.
                throw new FactoryResetFailedException(lResponse.Errors.First().Description);
            }
        }
    }
}
