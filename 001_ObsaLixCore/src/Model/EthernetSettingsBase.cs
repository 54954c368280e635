/*
 * Base for Ethernet settings, holding the MAC address, IP address, subnet mask and gateway as
 * strings keyed by property name in the base store. Only MAC_Address is marked
 * DeviceReadOnlyProperty, so the IP fields are left without that mark, unlike in DHCPSettingsBase.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public abstract class EthernetSettingsBase : DaltalinBase
    {
        /// <summary>
        /// The setter discards any assigned value, so Alias always reads whatever the base holds.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set {} }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return base.FullName; } set { base.FullName = value;} }

        [DeviceReadOnlyProperty]
        public string MAC_Address
        {
            get { return (string)GetValue("MAC_Address"); }
            set { SetValueNoTrackUndo( value, "MAC_Address"); }
        }

        /// <summary>
        /// Not marked DeviceReadOnlyProperty, and neither are the mask and gateway below.
        /// </summary>
        public string IP_Address
        {
            get { return (string)GetValue("IP_Address"); }
            set { SetValueNoTrackUndo( value, "IP_Address"); }
        }

        public string IP_Subnet_Mask
        {
            get { return (string)GetValue("IP_Subnet_Mask"); }
            set { SetValueNoTrackUndo( value, "IP_Subnet_Mask"); }
        }

        public string IP_Gateway
        {
            get { return (string)GetValue("IP_Gateway"); }
            set { SetValueNoTrackUndo( value, "IP_Gateway"); }
        }
    }
}
