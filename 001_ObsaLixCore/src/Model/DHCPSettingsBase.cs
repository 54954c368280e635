/*
 * Base for DHCP address settings, holding IP address, subnet mask and gateway as strings in the
 * base class's value store, each keyed by its own property name. The three address properties
 * carry DeviceReadOnlyProperty. Alias and FullName are overridden only to add InternalOnlyProperty
 * and XmlIgnore, and they pass straight through to the base.
 */
using System.Xml.Serialization;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model
{
    public abstract class DHCPSettingsBase : DaltalinBase
    {
        /// <summary>
        /// Overridden only to attach attributes; both accessors forward to the base.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return base.FullName; } set { base.FullName = value; } }

        /// <summary>
        /// The getter casts the stored value to string, so a stored non-string value throws
        /// InvalidCastException.
        /// </summary>
        [DeviceReadOnlyProperty]
        public string IP_Address
        {
            get { return (string) GetValue("IP_Address"); }
            set { SetValueNoTrackUndo( value, "IP_Address"); }
        }

        [DeviceReadOnlyProperty]
        public string IP_Subnet_Mask
        {
            get { return (string)GetValue("IP_Subnet_Mask"); }
            set { SetValueNoTrackUndo( value, "IP_Subnet_Mask"); }
        }

        [DeviceReadOnlyProperty]
        public string IP_Gateway
        {
            get { return (string) GetValue("IP_Gateway"); }
            set { SetValueNoTrackUndo(value, "IP_Gateway"); }
        }
    }
}
