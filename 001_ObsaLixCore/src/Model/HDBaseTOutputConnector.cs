/*
 * Models a video output connector with a reach mode and a downstream HDCP setting, both kept in
 * the inherited keyed value store and given defaults in the constructor. Polling yields the base
 * properties first, then HDCP activity and HDMI. Loading reads an optional nested HDBaseT element
 * after renaming its legacy SetMode attribute to ReachMode. Saving for a CORIOmasterController
 * manager renames ReachMode to HDBaseT.SetMode.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObsaLix.Core.Model
{
    public class HDBaseTOutputConnector : VideoOutputConnector
    {
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            foreach (var item in base.GetUpdatePollingProperties())
                yield return item;

            yield return new UpdatePropertyItem(this, "HDCP_Active");
            yield return new UpdatePropertyItem(this, "HDMI");
        }

        public HDBaseTOutputConnector()
        {
            SetValue(ReachMode.Auto, "ReachMode", Operation.DefaultValue, true);
            SetValue(HDCP_Downstream.HoldOn, "HDCP_Downstream", Operation.DefaultValue, true);
        }

        [Remap("HDBaseT.SetMode")]
        public ReachMode ReachMode
        {
            get { return (ReachMode)GetValue("ReachMode"); }
            set { SetValue(value, "ReachMode"); }
        }

        public HDCP_Downstream HDCP_Downstream
        {
            get { return (HDCP_Downstream)GetValue("HDCP_Downstream"); }
            set { SetValue(value, "HDCP_Downstream"); }
        }

        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // The outer element is read first, then a nested HDBaseT element, if present, is read
            // by the same base logic.
            base.OnDeserialise(node, manager, parameters);

            var hdbaseT = node.Element("HDBaseT");
            if (hdbaseT != null)
            {
                //Remove Legacy
                hdbaseT.Attribute("SetMode")?.Rename("ReachMode");

                base.OnDeserialise(hdbaseT, manager, parameters);
            }
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);

            var master = manager as CORIOmasterController;
            if (master != null)
            {
                var mode = node.Attribute("ReachMode");
                if (mode == null) return;
                mode.Rename("HDBaseT.SetMode");
            }
        }
    }
}
