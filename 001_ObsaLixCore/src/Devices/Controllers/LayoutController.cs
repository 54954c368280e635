using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Reads the layouts configured in the <see cref="IDevice"/> with application specific content.
    /// </summary>
    public class LayoutController : PushPullController, ILayoutController
    {
        #region IController provides properties

        /// <summary>
        /// Position in the pull queue.
        /// </summary>
        public override int PullOrder { get { return 800; } }

        /// <summary>
        /// Position in the push queue.
        /// </summary>
        public override int PushOrder { get { return 800; } }

        #endregion

        #region methods over-ride for IController

        /// <summary>
        /// Implements <see cref="IPullable"/>: reads the layouts from the device.
        /// </summary>
        /// <returns>Task to wait on.</returns>
        protected override async Task OnPullAsync()
        {
            await GetAsync();
        }

        /// <summary>
        /// Implements <see cref="IPushable"/>: writes the layouts to the device.
        /// </summary>
        /// <returns>Task to wait on.</returns>
        protected override async Task OnPushAsync()
        {
            await PutAsync();
        }


        /// <summary>
        /// Read the complete list available for the device. Clears local copy, gets new list and get each item.
        /// </summary>
        /// <returns>Task to wait on.</returns>
        public async Task GetAsync()
        {
            // The local list is emptied before the read, so if the read or any per-layout read
            // fails the configuration is left with only the layouts added so far.
            Device.Configuration.Layouts.Clear();
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = "Layouts" }, true, true);
            foreach (var entry in response.Response)
            {
                int layoutNumber;
                // Entries in the reply that do not parse as a layout number are skipped.
                if (Device.TryGetItemNumber(entry, "Layout", out layoutNumber))
                {
                    // Layouts are read one after another in the order the device lists them, not
                    // in parallel.
                    var layout = await GetAsync(layoutNumber);
                    Device.Configuration.Layouts.Add(layout);
                }
            }
        }

        public async Task<Layout> GetAsync(int number)
        {
            var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = string.Format(Layout.NameFormat, number) }, true, false);
            // The layout is created with its number and configuration before being filled, so
            // deserialising can refer to the configuration.
            var layout = ModelBuilder.Create<Layout>(new { Configuration = Device.Configuration, Number = number });
            var xElement = Device.MakeXElement("Layout", response);
            layout.Deserialise(xElement, Device, new object[] { Device.Configuration });
            return layout;
        }

        /// <summary>
        /// Fix Layout as a list with one item.
        /// </summary>
        protected override Task OnAfterPullAcceptAsync()
        {
            PullFixLayouts();
            return Task.FromResult(0);
        }

        /// <summary>
        /// Fix Layout as a list with one item.
        /// </summary>
        public void PullFixLayouts()
        {
            foreach (var layout in Device.Configuration.Layouts)
            {
                // First() throws if no canvas has the same number as the layout, so every layout
                // read from the device must have a matching canvas.
                var c = Device.Configuration.Canvases.Where(ce => ce.Number == layout.Number).First();
                // Clearing first keeps the canvas's list at exactly one layout, even when pulled
                // again.
                c.LayoutList.Clear();
                c.LayoutList.Add(layout);
            }
        }

        public async Task PutAsync()
        {
            // Layouts are written one at a time; the first failure stops the rest from being sent.
            foreach (var item in (Device.Configuration.Layouts))
            {
                await PutAsync(item);
            }
        }

        /// <summary>
        /// Write an item on the device.
        /// </summary>
        /// <param name="item">Layout to Put.</param>
        /// <returns>Task to wait on.</returns>
        public Task PutAsync(Layout item)
        {
            return Device.PutObject(item);
        }

        #endregion

    }

}
