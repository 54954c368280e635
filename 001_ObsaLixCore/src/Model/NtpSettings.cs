/*
 * Holds the NTP server address under System.Time.Ntp as a string entry that defaults to empty.
 * Alias and FullName are overridden only to keep them out of XML serialization. DeepCopy
 * duplicates the object by an XML round trip. Deserializing from an element is skipped when that
 * element has no attributes.
 */
using ObsaLix.Core.Devices;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class NtpSettings : DaltalinBase
    {
        public NtpSettings()
        {
            FullName = "System.Time.Ntp";
            SetValue("", "IPAddress", Operation.DefaultValue, false);
        }

        public NtpSettings DeepCopy()
        {
            var xs = new XmlSerializer(typeof(NtpSettings));
            NtpSettings newItem = null;
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, this);
                ms.Position = 0;
                newItem = (NtpSettings)xs.Deserialize(ms);
            }
            return newItem;
        }

        /// <summary>
        /// Because Alias and FullName are ignored, a deep copy takes FullName from its own
        /// constructor, System.Time.Ntp.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias
        {
            get
            {
                return base.Alias;
            }
            set
            {
                base.Alias = value;
            }
        }
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string FullName
        {
            get
            {
                return base.FullName;
            }
            set
            {
                base.FullName = value;
            }
        }

        public string IPAddress
        {
            get { return (string)GetValue("IPAddress"); }
            set { SetValueNoTrackUndo(value, "IPAddress"); }
        }

        /// <summary>
        /// An element with no attributes leaves the current values untouched, including the empty
        /// IPAddress default, because base deserialization is not called.
        /// </summary>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            if(node.HasAttributes)
            {
                base.OnDeserialise(node, manager, parameters);
            }
        }
    }
}
