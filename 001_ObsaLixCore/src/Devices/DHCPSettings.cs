using System.IO;
using System.Xml.Serialization;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices
{
    /// <summary>
    ///   This is the DHCP Properties helper
    ///   UI binds to this.
    /// </summary>
    public class DHCPSettings : DHCPSettingsBase
    {
        public DHCPSettings() : base()
        {
            this.FullName = $"System.Comms.Ethernet.DHCP";
            // A default value, so DHCP starts as On with no pending change.
            this.SetValue(DHCP_Enabled.On, nameof(this.Enabled), Operation.DefaultValue, true);
        }

        /// <summary>
        /// Deep copy because UI
        /// </summary>
        /// <returns></returns>
        public DHCPSettings DeepCopy()
        {
            XmlSerializer writer = new XmlSerializer(typeof(DHCPSettings));
            DHCPSettings es = null;

            // Tell the XmlSerializer to handle our classes
            using (MemoryStream ms = new MemoryStream())
            {
                writer.Serialize(ms, this);
                // Rewind so Deserialize reads from the start of the stream.
                ms.Position = 0; //You need this!
                es = (DHCPSettings)writer.Deserialize(ms);
            }

            return es;
        }

        public DHCP_Enabled Enabled { get => (DHCP_Enabled)this.GetValue(nameof(Enabled)); set => this.SetValue(value, nameof(Enabled)); }

    }
}
