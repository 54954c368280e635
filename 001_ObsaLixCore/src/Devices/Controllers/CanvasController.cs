using System;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;

using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controller responsible for the specified model object
    /// </summary>
    public class CanvasController : PushPullController, ICanvasController
    {
        /// <summary>
        /// Ordering value relative to other controllers; the base default is int.MaxValue, so 900
        /// places this ahead of any controller that keeps the default.
        /// </summary>
        public override int PullOrder => 900;
        public override int PushOrder => 900;

        #region Pull

        /// <summary>
        /// Asynchronously gets all canvases from the device
        /// </summary>
        protected override async Task OnPullAsync()
        {
            // GetAsync clears the local canvas list before reading, so a failed read leaves the
            // list empty or partly rebuilt.
            await this.GetAsync();
        }

        #endregion

        #region Push

        protected override async Task OnPushAsync()
        {
            // Pushing always writes every canvas, modified or not.
            await this.PutAsync();
        }

        /// <summary>
        /// Sets all canvases, no matter whether they have been modified or not.
        /// </summary>
        public async Task PutAsync()
        {
            foreach (var item in this.Device.Configuration.Canvases)
            {
                // Canvases are written one at a time in list order; the first failing write stops
                // the loop and the later canvases are not sent.
                await this.PutAsync(item);
            }
        }

        /// <summary>
        /// Sets a single specified canvas on the Coriomaster
        /// </summary>
        /// <param name="item">The canvas to set</param>
        public Task PutAsync(Model.Canvas item)
        {
            return this.Device.PutObject(item);
        }

        #endregion


        /// <summary>
        /// Gets the canvases from the device
        /// </summary>
        private async Task GetAsync()
        {
            //Prepare
            this.Device.Configuration.Canvases.Clear();
            
            //Read over all canvases
            IMessage responseMessage = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = "Canvases" }, true, true);

            // Names the device lists but TryGetItemNumber cannot number as a "Canvas" are skipped
            // rather than added.
            int itemNumber;

            foreach (string canvasName in responseMessage.Response)
            {
                if (this.Device.TryGetItemNumber(canvasName, "Canvas", out itemNumber))
                {
                    // Each canvas is awaited in turn, so the local list keeps the order the device
                    // reported.
                    Model.Canvas canvas = await this.GetAsync(itemNumber);
                    this.Device.Configuration.Canvases.Add(canvas);
                }
            }
        }

        /// <summary>
        /// Gets a single canvas from the device
        /// </summary>
        /// <param name="number">The number of the canvas to retrieve</param>
        /// <returns>The canvas read from the device</returns>
        public async Task<Model.Canvas> GetAsync(int number)
        {
            //Send a specific query
            IMessage responseMessage = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = string.Format(Model.Canvas.NameFormat, number) }, true, false);

            //Parse Xml
            Model.Canvas item = ModelBuilder.Create<Model.Canvas>(new { Device.Configuration, number });
            // The model is created with its number first and then filled from the device's XML
            // reply.
            XElement xcanvasElem = this.Device.MakeXElement("Canvas", responseMessage);
            item.Deserialise(xcanvasElem, Device, Device.Configuration);

            return item;
        }
    }
}
