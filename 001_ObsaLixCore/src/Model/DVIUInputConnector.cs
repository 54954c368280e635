/*
 * Extends the video input connector with horizontal and vertical offset values and a type choice,
 * all kept in the keyed value store. It also adds two properties to the poll list.
 */
namespace ObsaLix.Core.Model
{
    using System.Collections.Generic;

    public class DVIUInputConnector : VideoInputConnector
    {
        public int AnH_Offset
        {
            get
            {
                return (int)GetValue("AnH_Offset");
            }
            set
            {
                SetValue(value, "AnH_Offset");
            }
        }

        public int AnV_Offset
        {
            get
            {
                return (int)GetValue("AnV_Offset");
            }
            set
            {
                SetValue(value, "AnV_Offset");
            }
        }

        public DVIUTypeChoice TypeChoice
        {
            get
            {
                return (DVIUTypeChoice)GetValue("TypeChoice");
            }
            set
            {
                SetValue(value, "TypeChoice");
            }
        }

        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            // Base entries come first, then the two entries of this class, so the sequence grows
            // along the inheritance chain.
            foreach (var itemPropertyInfo in base.GetUpdatePollingProperties())
            {
                yield return itemPropertyInfo;
            }
            yield return new UpdatePropertyItem(this, "HDMI");
            yield return new UpdatePropertyItem(this, "HDCP_Required");
        }
    }
}
