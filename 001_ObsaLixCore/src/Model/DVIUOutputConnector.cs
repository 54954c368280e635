/*
 * Extends the video output connector with an HDCP downstream setting, which defaults to HoldOn. It
 * also adds HDMI to the polled properties.
 */
namespace ObsaLix.Core.Model
{
    using System.Collections.Generic;

    public class DVIUOutputConnector : VideoOutputConnector
    {
        public HDCP_Downstream HDCP_Downstream
        {
            get
            {
                return (HDCP_Downstream)GetValue("HDCP_Downstream");
            }
            set
            {
                SetValue(value, "HDCP_Downstream");
            }
        }

        public DVIUOutputConnector()
        {
            // The enum is qualified with Model. because inside this class the name HDCP_Downstream
            // refers to the property, not the type.
            SetValue(Model.HDCP_Downstream.HoldOn, "HDCP_Downstream", Operation.DefaultValue, true);
        }
    
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            foreach (var itemPropertyInfo in base.GetUpdatePollingProperties())
            {
                yield return itemPropertyInfo;
            }
            yield return new UpdatePropertyItem(this, "HDMI");
        }
    }
}
