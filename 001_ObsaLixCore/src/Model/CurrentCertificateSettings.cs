/*
 * Holds the name, start date and expiry date of the current certificate as string entries under
 * System.Security.Certificates.Current. Each entry defaults to an empty string. Reads cast the
 * stored object to string, and writes go through SetValueNoTrackUndo. DeepCopy duplicates the
 * object by an XML round trip through a memory stream.
 */
using System.IO;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class CurrentCertificateSettings : DaltalinBase
    {
        public CurrentCertificateSettings()
        {
            FullName = "System.Security.Certificates.Current";

            SetValue(string.Empty, "Name", Operation.DefaultValue, false);
            SetValue(string.Empty, "StartDate", Operation.DefaultValue, false);
            SetValue(string.Empty, "ExpiryDate", Operation.DefaultValue, false);
        }

        /// <summary>
        /// Serializes into a memory stream, rewinds it and then deserializes. Without resetting
        /// Position, the read would start at the end of the stream.
        /// </summary>
        public CurrentCertificateSettings DeepCopy()
        {
            var xs = new XmlSerializer(typeof(CurrentCertificateSettings));

            CurrentCertificateSettings newItem = null;
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, this);
                ms.Position = 0;
                newItem = (CurrentCertificateSettings)xs.Deserialize(ms);
            }
            return newItem;
        }

        /// <summary>
        /// The three properties carry DeviceReadOnlyProperty, yet their setters still write to the
        /// value store.
        /// </summary>
        [DeviceReadOnlyProperty]
        public string Name
        {
            get { return (string)GetValue("Name"); }
            set { SetValueNoTrackUndo(value, "Name"); }
        }

        [DeviceReadOnlyProperty]
        public string StartDate
        {
            get { return (string)GetValue("StartDate"); }
            set { SetValueNoTrackUndo(value, "StartDate"); }
        }

        [DeviceReadOnlyProperty]
        public string ExpiryDate
        {
            get { return (string)GetValue("ExpiryDate"); }
            set { SetValueNoTrackUndo(value, "ExpiryDate"); }
        }

        public override string ToString()
        {
            return "CurrentCertificateSettings";
        }
    }
}
