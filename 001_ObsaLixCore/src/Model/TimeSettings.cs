/*
 * Holds the device's current time string under System.Time, an NTP child settings object and a
 * flag for whether a real-time clock value was reported. The NTP child is kept in a private field
 * marked XmlIgnore, so DeepCopy, AcceptChanges and HasChanges each handle it explicitly alongside
 * the base. IsRtcPresent is a plain field that is set while deserializing.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Providers;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class TimeSettings : DaltalinBase
    {
        private NtpSettings _ntp;
        private bool        _sRtcPresent;

        public TimeSettings()
        {
            FullName = "System.Time";
            SetValue("2018/07/31 12:00:00", "CurrentTime", Operation.DefaultValue, false);
            _ntp = ObjectCreator.Create<NtpSettings>(null);
        }

        public TimeSettings DeepCopy()
        {
            var xs = new XmlSerializer(typeof(TimeSettings));
            TimeSettings newItem = null;
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, this);
                ms.Position = 0;
                newItem = (TimeSettings)xs.Deserialize(ms);
            }
            // The XML round trip gives the copy a fresh default NtpSettings. The child is
            // therefore deep-copied separately and assigned through the private setter.
            newItem.NtpSettings = NtpSettings.DeepCopy();
            return newItem;
        }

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

        [InternalOnlyProperty]
        [XmlIgnore]
        public NtpSettings NtpSettings
        {
            get { return _ntp; }
            private set { _ntp = value; }
        }

        public string CurrentTime
        {
            get { return (string)GetValue("CurrentTime"); }
            // Double quotes are stripped, so "\"abc\"" is stored as abc. The value must be
            // non-null because Replace is called on it.
            set { SetValueNoTrackUndo(value.Replace("\"",""), "CurrentTime"); }
        }

        [InternalOnlyProperty]
        public bool IsRtcPresent
        {
            get { return _sRtcPresent; }
            set { _sRtcPresent = value; }
        }

        /// <summary>
        /// Accepts changes on the NTP child after the base, keeping the two in step.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();
            NtpSettings.AcceptChanges();
        }

        /// <summary>
        /// True when either this object or its NTP child reports changes. The child is not checked
        /// if the base already reports one.
        /// </summary>
        public override bool HasChanges()
        {
            return base.HasChanges() || NtpSettings.HasChanges();
        }

        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // Computed from the raw element before base deserialization. It is false for an
            // element with no attributes; otherwise it is true unless the CurrentTime attribute
            // value equals NoValue. A missing attribute yields null for that comparison.
            IsRtcPresent = node.HasAttributes && node.Attribute(XName.Get("CurrentTime"))?.Value != NoValue;

            base.OnDeserialise(node, manager, parameters);
        }
    }
}
