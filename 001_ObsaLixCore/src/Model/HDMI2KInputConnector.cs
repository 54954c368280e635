/*
 * HDMI input connector model that defaults its type choice to HDMI and exposes analogue offset
 * settings. It adds HDMI and HDCP-required status to the properties polled for updates.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class HDMI2KInputConnector : VideoInputConnector
    {
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string DefaultEquipmentName => "Default 16:9 Source";

        public HDMI2KInputConnector()
        {
            // Seeded as a default so TypeChoice reads HDMI until set.
            SetValue(HDMI2KTypeChoice.HDMI, "TypeChoice", Operation.DefaultValue, true);
        }        

        /// <summary>
        /// Horizontal shift, for analogue inputs only
        /// </summary>
        public int AnH_Offset
        {
            get { return ((int)GetValue("AnH_Offset")); }
            set { SetValue(value, "AnH_Offset"); }
        }

        /// <summary>
        /// Vertical shift, for analogue inputs only
        /// </summary>
        public int AnV_Offset
        {
            get { return ((int)GetValue("AnV_Offset")); }
            set { SetValue(value, "AnV_Offset"); }
        }

        /// <summary>
        /// Excluded from XML serialisation and marked internal only.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public HDMI2KTypeChoice TypeChoice
        {
            get { return ((HDMI2KTypeChoice)GetValue("TypeChoice")); }
            set { SetValue(value, "TypeChoice"); }
        }

        /// <summary>
        /// Yields every base polling item first, then HDMI and HDCP_Required for this connector, so
        /// callers get the base set plus two extra items, in that order.
        /// </summary>
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            foreach (var x in base.GetUpdatePollingProperties())
                yield return x;

            yield return new UpdatePropertyItem(this, "HDMI");
            yield return new UpdatePropertyItem(this, "HDCP_Required");
        }
    }
}
