/*
 * HDMI output connector model that adds a downstream HDCP setting and polls HDMI and HDCP_Active
 * on top of the base polling items.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{
    public class HDMI2KOutputConnector : VideoOutputConnector
    {
        /// <summary>
        /// Base items come first, then the two HDMI-specific ones.
        /// </summary>
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            foreach (var x in base.GetUpdatePollingProperties())
                yield return x;

            yield return new UpdatePropertyItem(this, "HDMI");
            yield return new UpdatePropertyItem(this, "HDCP_Active");
        }

        public HDCP_Downstream HDCP_Downstream
        {
            get { return ((HDCP_Downstream)GetValue("HDCP_Downstream")); }
            set { SetValue(value, "HDCP_Downstream"); }
        }
    }
}
