/*
 * Handles REGION exchange events. They are handled only when the device's SynchronizationMode is
 * ChangesOnly. Both named regions are resolved, and an exchanging or exchanged message is
 * published for them.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    public class RegionEvents : EventBase
    {
        public const string CategoryID = "REGION";

        public RegionEvents() : base(CategoryID)
        {
        }

        public bool EXCHANGING(IList<string> data)
        {
            // In any other mode the event is ignored, but it still counts as handled.
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            // The event fields are [region name, other region name]. Either region is null if its
            // name is unknown, and the message is still published.
            var region = this.GetRegion(data[0]);
            var otherRegion = this.GetRegion(data[1]);
            Messenger.Publish<RegionExchangingMessage>(new RegionExchangingMessage(this, region, otherRegion));
            return true;
        }

        public bool EXCHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            var region = this.GetRegion(data[0]);
            var otherRegion = this.GetRegion(data[1]);
            Messenger.Publish<RegionExchangedMessage>(new RegionExchangedMessage(this, region, otherRegion));
            return true;
        }

        /// <summary>
        /// The name must match FullName exactly. Returns null when no region matches.
        /// </summary>
        private Region GetRegion(string regionName) => Device.Configuration.Regions.FirstOrDefault(i => i.FullName == regionName);
    }
}
