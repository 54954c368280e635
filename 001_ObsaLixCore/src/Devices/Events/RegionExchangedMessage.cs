/*
 * Carries a finished exchange between two regions on the messenger. Its properties have public
 * setters, so receivers can change them.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class RegionExchangedMessage : MvxMessage
    {
        public Region Region { get; set; }

        public Region NewRegion { get; set; }

        public RegionExchangedMessage(object sender, Region region, Region newRegion) : base(sender)
        {
            Region = region;
            NewRegion = newRegion;
        }
    }
}
