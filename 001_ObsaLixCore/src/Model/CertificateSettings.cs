/*
 * Groups the current and the user certificate settings under the System.Security.Certificates
 * name. Both children are built by ObjectCreator in the constructor and exposed through XmlIgnore
 * properties. As a result, DeepCopy's XML round trip copies only this object's serializable
 * members, while the copy gets its own freshly constructed children.
 */
using ObsaLix.Core.Providers;
using System.IO;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class CertificateSettings : DaltalinBase
    {
        private CurrentCertificateSettings _currentCertificateSettings;
        private UserCertificateSettings _userCertificateSettings;
        public CertificateSettings()
        {
            FullName = "System.Security.Certificates";
            // ObjectCreator.Create is passed null. After construction the children can be replaced
            // only through the private setters.
            _currentCertificateSettings = ObjectCreator.Create<CurrentCertificateSettings>(null);
            _userCertificateSettings = ObjectCreator.Create<UserCertificateSettings>(null);

        }

        /// <summary>
        /// XmlSerializer builds the copy with the parameterless constructor, so the copy's children
        /// are new defaults rather than copies of this object's children.
        /// </summary>
        public CertificateSettings DeepCopy()
        {
            var xs = new XmlSerializer(typeof(CertificateSettings));

            CertificateSettings newItem = null;
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, this);
                ms.Position = 0;
                newItem = (CertificateSettings)xs.Deserialize(ms);
            }
            return newItem;
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public CurrentCertificateSettings CurrentCertificateSettings
        {
            get { return _currentCertificateSettings; }
            private set { _currentCertificateSettings = value; }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public UserCertificateSettings UserCertificateSettings
        {
            get { return _userCertificateSettings; }
            private set { _userCertificateSettings = value; }
        }

        public override string ToString()
        {
            return "CertificateSettings";
        }
    }
}
