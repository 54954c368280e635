/*
 * Handles canvas notifications from the device, which EventBase.Invoke dispatches by name, and
 * applies them to the matching canvas in the local configuration only when the device synchronises
 * changes only. A storyboard change is applied at once and also broadcast as a
 * StbdCurrentChangedMessage. Generic property changes are debounced per canvas and property, so a
 * burst of updates ends in one write of the last value. Each write happens inside a
 * SuspendImmediateMode scope on the device.
 */
using System.Linq;
using System.Collections.Generic;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.CustomTypeConverters;
using System.Threading.Tasks;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Devices.Scoping;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class CanvasEvents : EventBase
    {
        public const string CategoryID = "CANVAS";

        /// <summary>
        /// Pending property updates keyed by "canvasName,propertyName"; an entry exists only while
        /// the first update for that key is waiting on its debouncer.
        /// </summary>
        public Dictionary<string, EventData> _debouncers = new Dictionary<string, EventData>();

        public CanvasEvents() : base(CategoryID) { }

        public bool STBDCURRENT_CHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode == SynchronizationMode.ChangesOnly)
            {
                var channel = GetCanvas(data[0]);
                var propertyValue = data[1];
                // The storyboard name is converted to an integer only for the message; the
                // property itself is set from the original string.
                var storyboardInt = (int)new StbdNameToIntTypeConverter().ConvertTo(propertyValue);

                using (new SuspendImmediateMode(Device))
                {
                    channel?.SetPropertyFromString("StbdCurrent", propertyValue, true);
                    // Published even when no canvas matches, in which case the message's Canvas is
                    // null.
                    Messenger.Publish(new StbdCurrentChangedMessage(this, channel, storyboardInt));
                }
            }
            return true;
        }

        public bool PROPERTY_CHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode == SynchronizationMode.ChangesOnly)
            {
                // Not awaited: the handler returns true straight away while the debounced write
                // completes later.
                UpdatePropertyAsync(data);
            }
            return true;
        }

        private async Task UpdatePropertyAsync(IList<string> data)
        {
            var channel = GetCanvas(data[0]);
            var propertyName = data[1];
            var propertyValue = data[2];

            string eventKey = data[0] + "," + data[1];
            // Example: "C1,Width,10" then "C1,Width,20" arrive before the wait ends; the second
            // call only pokes the debouncer and stores "20", and the first call later writes "20"
            // once.
            if (_debouncers.ContainsKey(eventKey)) // already waiting on this event
            {
                var _incoming = _debouncers[eventKey]; // get the event data and the debouncer
                _incoming.Debouncer.Poke(); // reset the debouncer
                 _incoming.PropertyValue = propertyValue; // update the property value
                return; // the pending update applies it
            }

            var newData = new EventData(eventKey, propertyValue);
            _debouncers.Add(eventKey, newData);
            await newData.Debouncer.WaitAsync();
            // Removed before the write, so an update arriving after this point starts a new wait
            // of its own.
            _debouncers.Remove(eventKey);

            using (new SuspendImmediateMode(base.Device))
            {
                channel?.SetPropertyFromString(propertyName, newData.PropertyValue, true);
            }
        }

        private Canvas GetCanvas(string canvasName)
        {
            return Device.Configuration.Canvases.FirstOrDefault(c => c.FullName == canvasName);
        }
                
    }

    public class StbdCurrentChangedMessage : MvxMessage
    {
        public Canvas Canvas { get; protected set; }
        public int Storyboard { get; protected set; }

        public StbdCurrentChangedMessage(object sender, Canvas canvas, int storyboard)
            : base(sender)
        {
            this.Canvas = canvas;
            this.Storyboard = storyboard;
        }
    }

    public class EventData
    {
        public string EventKey { get; }
        public string PropertyValue { get; set; }
        public AsyncKeepAlive Debouncer { get; }

        public EventData(string eventName, string propertyValue)
        {
            EventKey = eventName;
            PropertyValue = propertyValue;
            Debouncer = new AsyncKeepAlive(300);
        }
    }
}
