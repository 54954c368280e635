/*
 * HDMI-style input connector for HDBaseT links that adds a reach mode and two offsets, with
 * ReachMode defaulting to Auto. For a CORIOmasterController, serialisation renames the ReachMode
 * attribute to "HDBaseT.SetMode". Deserialisation runs the base pass twice: once on the node
 * itself and once on its HDBaseT child, with SetMode renamed to ReachMode so that the base reads
 * it under the property name. Polling adds HDMI and HDCP_Required after the base's items.
 */
using System.Collections.Generic;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.Model
{
    public class HDBaseTInputConnector : VideoInputConnector
    {
        /// <summary>
        /// Remap gives the name "HDBaseT.SetMode" that OnSerialise writes for this property.
        /// </summary>
        [Remap("HDBaseT.SetMode")]
        public ReachMode ReachMode
        {
            get { return (ReachMode)GetValue("ReachMode"); }
            set { SetValue(value, "ReachMode"); }
        }

        public int AnH_Offset
        {
            get { return (int)GetValue("AnH_Offset"); }
            set { SetValue(value, "AnH_Offset"); }
        }

        public int AnV_Offset
        {
            get { return (int)GetValue("AnV_Offset"); }
            set { SetValue(value, "AnV_Offset"); }
        }

        public HDBaseTInputConnector()
        {
            // Registers Auto as the default value, not as a user change.
            this.SetValue(ReachMode.Auto, "ReachMode", defaultValue: true);
        }
        
        public override void OnSerialise(System.Xml.Linq.XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);

            // The rename applies only for this manager type; other managers keep "ReachMode".
            if (manager is CORIOmasterController)
            {
                var setModeAttribute = node.Attribute("ReachMode");

                if (setModeAttribute == null)
                    return;

                setModeAttribute.Rename("HDBaseT.SetMode");                
            }
        }
        
        /// <summary>
        /// A lazy iterator that yields the base items first, in their order, followed by the two
        /// extra names.
        /// </summary>
        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            var properties = base.GetUpdatePollingProperties();

            foreach (var property in properties)
                yield return property;

            yield return new UpdatePropertyItem(this, "HDMI");
            yield return new UpdatePropertyItem(this, "HDCP_Required");
        }

        public override void OnDeserialise(System.Xml.Linq.XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);

            // Without an HDBaseT child only the first base pass runs.
            var deviceNode = node.Element("HDBaseT");

            if (deviceNode == null)
                return;

            // The attribute is looked up on deviceNode and is renamed
            // before the second pass.
            var setModeAttribute = deviceNode.Attribute("SetMode");

            if (setModeAttribute != null)
                setModeAttribute.Rename("ReachMode");

            // A second base pass over the child element, which now has the renamed attribute.
            base.OnDeserialise(deviceNode, manager, parameters);
        }
    }
}
