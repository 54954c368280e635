/*
 * Holds the user certificate's name, start date, expiry date and an Enabled switch under
 * System.Security.Certificates.User. The three strings default to empty and are written with
 * SetValueNoTrackUndo. Enabled defaults to Off and is written with plain SetValue. DeepCopy copies
 * by an XML round trip and falls back to a default instance if that fails.
 */
using ObsaLix.Core.Devices;
using System.IO;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class UserCertificateSettings : DaltalinBase
    {
        public UserCertificateSettings()
        {
            FullName = "System.Security.Certificates.User";

            SetValue(string.Empty, "Name", Operation.DefaultValue, false);
            SetValue(string.Empty, "StartDate", Operation.DefaultValue, false);
            SetValue(string.Empty, "ExpiryDate", Operation.DefaultValue, false);
            // Unlike the string entries, Enabled is registered with true as the last argument.
            SetValue(UserCertificate_Enabled.Off, "Enabled", Operation.DefaultValue, true);
        }

        public UserCertificateSettings DeepCopy()
        {
            var xs = new XmlSerializer(typeof(UserCertificateSettings));

            UserCertificateSettings newItem = null;
            try
            {
                using (var ms = new MemoryStream())
                {
                    xs.Serialize(ms, this);
                    ms.Position = 0;
                    newItem = (UserCertificateSettings)xs.Deserialize(ms);
                }
                return newItem;
            }
            catch
            {
                // Any exception from serializing or deserializing is caught and a new default
                // instance is returned. Callers then get empty strings and Enabled Off instead of
                // an error.
                return new UserCertificateSettings();
            }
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

        public UserCertificate_Enabled Enabled
        {
            get { return (UserCertificate_Enabled)GetValue("Enabled"); }
            // The enum is boxed to object before calling SetValue; the getter casts the stored
            // object back to UserCertificate_Enabled.
            set { SetValue((object)value, "Enabled"); }
        }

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
            return "UserCertificateSettings";
        }
    }
}
