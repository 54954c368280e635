/*
 * Base for device event handlers: each subclass names a category, receives its controller through
 * Init, and exposes public methods named after events, which Invoke finds by reflection.
 * SubscribeAsync and UnsubscribeAsync ask the device's events controller to start or stop sending
 * that category.
 */
using System.Threading.Tasks;

using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

using System.Reflection;
using System.Collections.Generic;
using ObsaLix.Core.Devices.Controllers;


namespace ObsaLix.Core.Devices.Events
{
    public abstract class EventBase
    {
        const string LogTag = "eb";

        [MvxInject]
        public IMvxMessenger Messenger { get; set; }

        public CORIOmasterController Device { get; set; }
        public string Category { get; private set; }
        public bool AutoSubscribe { get; protected set; } = true;

        public EventBase(string category)
        {
            this.Category = category;
        }

        public void Init(CORIOmasterController device)
        {
            this.Device = device;
        }

        public bool Invoke(string name, IList<string> data)
        {
            // The name is upper-cased, so "property_changed" reaches PROPERTY_CHANGED; a handler
            // must be public and take a single IList<string>, and its bool result is returned.
            var caller = GetType().GetMethod(name.ToUpperInvariant());
            // Unknown event names return false without logging.
            if (caller == null)
                return false;

            Mvx.TaggedTrace(LogTag, string.Format(" Invoking {0}.{1} ({2})", this, name, string.Join(",", data)));
            return (bool)caller.Invoke(this, new object[] { data });
        }

        public async Task SubscribeAsync()
        {
            await Device.Controllers.Get<IEventsController>().SubscribeToEventCategoryAsync(this.Category);
        }

        public async Task UnsubscribeAsync()
        {
            await Device.Controllers.Get<IEventsController>().UnsubscribeToEventCategoryAsync(this.Category);
        }
    }
}
