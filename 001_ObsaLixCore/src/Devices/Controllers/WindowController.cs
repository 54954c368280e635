using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Mirrors the device's window list in Device.Configuration.Windows: pulling rebuilds the list
    /// from the device, pushing writes each window back.
    /// </summary>
    public class WindowController : PushPullController, IWindowController
    {
        #region Overrides
        /// <summary>
        /// Pull and push share the same order value, so windows run at the same point in both
        /// directions relative to the other controllers.
        /// </summary>
        public override int PullOrder { get { return 600; } }
        public override int PushOrder { get { return 600; } }

        protected override async Task OnPullAsync()
        {
            await GetAsync();
        }

        protected override async Task OnPushAsync()
        {
            await PutAsync();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes all model objects to the device.
        /// </summary>
        /// <returns>An async task.</returns>
        public async Task PutAsync()
        {
            // Add all the floating windows...
            foreach (var window in Device.Configuration.Windows.Where(w => w.Canvas == Canvas.NoCanvas))
            {
                await PutAsync(window);
            }

            // ...and the ones on canvases...
            foreach (var window in Device.Configuration.Windows.Where(w => w.Canvas != Canvas.NoCanvas))
            {
                await PutAsync(window);
            }
        }

        /// <summary>
        /// Writes a single model object to the device.
        /// </summary>
        /// <param name="item">The window to write.</param>
        /// <returns>An async task.</returns>
        public Task PutAsync(Window item)
        {
            return Device.PutObject(item, PreProcessWindowProperties, PostProcessWindowProperties, false);
        }

        /// <summary>
        /// Runs on the outgoing element before it is sent and converts LabelText into its quoted
        /// device form; elements without that attribute pass through untouched.
        /// </summary>
        private static void PreProcessWindowProperties(XElement xIPStream)
        {
            var labelTextAttr = xIPStream.Attribute("LabelText");
            if (labelTextAttr != null)
            {
                var rsTypeConverter = new QuoteStringTypeConverter();
                labelTextAttr.Value = (string)rsTypeConverter.ConvertFrom(labelTextAttr.Value);
            }
        }

        /// <summary>
        /// Reverses the pre-processing step by turning the quoted device text back into plain label
        /// text. A reply with no LabelText is left as it is.
        /// </summary>
        private static void PostProcessWindowProperties(XElement xIPStream)
        {
            var labelTextAttr = xIPStream.Attribute("LabelText");
            if (labelTextAttr != null)
            {
                var rsTypeConverter = new QuoteStringTypeConverter();
                labelTextAttr.Value = (string)rsTypeConverter.ConvertTo(labelTextAttr.Value);
            }
        }

        /// <summary>
        /// Reads all the device objects.
        /// </summary>
        /// <returns>An async task.</returns>
        public async Task GetAsync()
        {
            // The list is emptied before the device is asked, so a failed read leaves it empty
            // rather than mixed with stale windows.
            Device.Configuration.Windows.Clear();
            var cIMessage = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "Windows" }, true, false);

            foreach (var c in cIMessage.Response)
            {
                int number;
                // Reply entries that do not parse as a window number are skipped instead of
                // failing the whole read.
                if (!Device.TryGetItemNumber(c, "Window", out number))
                {
                    continue;
                }

                // Windows are read one after another and added in the order the device listed
                // them.
                var window = await GetAsync(number);
                Device.Configuration.Windows.Add(window);
            }
        }

        /// <summary>
        /// Reads a specific window.
        /// </summary>
        /// <param name="number">The window number to read.</param>
        /// <returns>The specified window object.</returns>
        public async Task<Window> GetAsync(int number)
        {
            // Get the name...
            var objectToGet = string.Format(Window.NameFormat, number);

            // ...and read it.
            var cIMessage = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = objectToGet }, true, false);
            var window = ModelBuilder.Create<Window>(new { Configuration = Device.Configuration, index = number });

            // Deserialise the object.
            var responseCXmlObject = Device.MakeXElement("Window", cIMessage);

            // Clean it.
            PostProcessWindowProperties(responseCXmlObject);

            // Put it in our model.
            window.Deserialise(responseCXmlObject, Device, Device.Configuration);

            // Return it.
            return window;
        }

        #endregion
    }
}
