/*
 * Routes device lines that start with the event prefix to event objects registered under their
 * upper-cased category. Register passes the current Device to each event's Init, so events
 * registered before Create receive a null device. ProcessLine strips the prefix, splits the rest
 * as CSV, reports the raw line for usage, then hands the state and remaining fields to the
 * matching event's Invoke. Subscription calls are forwarded to the events, either all
 * auto-subscribing ones or one by category.
 */
namespace ObsaLix.Core.Devices.MessageHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Controllers;
    using Core.Extensions;
    using Events;
    using Messaging.Handlers;
    using MvvmCross.Platform;
    using MvvmCross.Platform.IoC;
    using Services;

    public class EventManagerHandler : MessageHandler
    {
        public static string EventID = "!Event ";
        private const string LogTag = "emh";

        [MvxInject]
        public IUsageReportingService UsageReporting { get; set; }

        public CORIOmasterController Device { get; private set; }

        /// <summary>
        /// Keys are upper-cased in Register, and Add throws if a category is registered twice.
        /// </summary>
        private Dictionary<string, EventBase> Events { get; } = new Dictionary<string, EventBase>();

        public EventManagerHandler() : base(null)
        {
            // Set here because an instance method cannot be referenced in the base constructor
            // call, which receives null.
            this.Handler = ProcessLine;
        }

        public void Create(CORIOmasterController device)
        {
            this.Device = device;
        }

        public void Register(EventBase e)
        {
            e.Init(this.Device);
            this.Events.Add(e.Category.ToUpperInvariant(), e);
        }

        public void Unregister(string categoryID)
        {
            // The ID is used as given, while stored keys are upper-case, so a lower-case ID
            // removes nothing.
            this.Events.Remove(categoryID);
        }

        public async Task SubscribeToEventCategoriesAsync ()
        {
            foreach (var entry in Events.Values)
            {
                if (entry.AutoSubscribe)
                    await entry.SubscribeAsync();
            }
        }

        public bool ProcessLine(string line)
        {
            // Replace removes the prefix wherever it occurs, and leading commas are trimmed before
            // splitting; for example the text after the prefix "Foo,On,x" gives category FOO,
            // state ON and fields [x].
            var data = line.Replace(EventID, "").TrimStart(',').SplitCSV();

            var category = data[0]?.ToUpperInvariant() ?? "";
            var state = data[1]?.ToUpperInvariant() ?? "";

            Mvx.TaggedTrace(LogTag, $" INVOKING {category} {state} {string.Join(", ", data)}");

            UsageReporting.ReportUsage("Device_Event", line);
            EventBase handler;
            // Usage is reported before this lookup, so lines for unknown categories are still
            // reported and then return false.
            if (!this.Events.TryGetValue(category, out handler))
                return false;
            // Fields after category and state are passed on with surrounding double quotes
            // trimmed.
            return handler?.Invoke(state, data.Skip(2).Select(o => o.Trim('"')).ToList()) ?? false;
        }

        public override bool CanHandle(string line)
        {
            return line.StartsWith(EventID);
        }

        public Task SubscribeAsync(string categoryID)
        {
            // The dictionary indexer throws KeyNotFoundException for a category that is not
            // registered, and keys are upper-case.
            return Events[categoryID].SubscribeAsync();
        }

        public Task UnsubscribeAsync(string categoryID)
        {
            return Events[categoryID].UnsubscribeAsync();
        }
    }
}
