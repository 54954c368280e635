/*
 * Models a 4K HDMI video output connector that polls HDCP activity and HDMI after the base
 * properties. It exposes the downstream HDCP setting from the keyed value store and names a fixed
 * default display as its equipment.
 */
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{
    public class HDMI4KOutputConnector : VideoOutputConnector
    {
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            foreach (var item in base.GetUpdatePollingProperties())
                yield return item;

            yield return new UpdatePropertyItem(this, "HDCP_Active");
            yield return new UpdatePropertyItem(this, "HDMI");
        }

        public HDCP_Downstream HDCP_Downstream
        {
            get { return (HDCP_Downstream)GetValue("HDCP_Downstream"); }
            set { SetValue(value, "HDCP_Downstream"); }
        }

        public override string DefaultEquipmentName
        {
            get { return "Default 4K 55 inch 16:9 Display"; }
        }
    }
}
