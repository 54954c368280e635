/*
 * Carries an exchange between two regions that is in progress on the messenger. Its properties
 * have public setters, so receivers can change them.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class RegionExchangingMessage : MvxMessage
    {
        public Region Region { get; set; }

        public Region NewRegion { get; set; }

        public RegionExchangingMessage(object sender, Region region, Region newRegion) : base(sender)
        {
            Region = region;
            NewRegion = newRegion;
        }
    }
}
