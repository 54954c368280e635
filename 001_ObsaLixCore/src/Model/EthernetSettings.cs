/*
 * Holds the Ethernet settings the UI binds to, together with a nested DHCP settings object. The
 * constructor fills in defaults, and Create attaches the configuration and builds the DHCP object
 * through the model builder. Create must run before DeepCopy, HasChanges or AcceptChanges, because
 * all three reach into DHCPSettings. Change tracking and acceptance cover both objects, so the
 * parent reports and accepts changes for itself and its DHCP child together.
 */
using ObsaLix.Core.Devices;
using System.IO;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    /// <summary>
    ///   This is the Ethernet Properties helper
    ///   UI binds to this.
    /// </summary>
    public class EthernetSettings : EthernetSettingsBase
    {
        public EthernetSettings() : base()
        {
            this.FullName = $"System.Comms.Ethernet";
            // Each default goes through the base SetValue with Operation.DefaultValue, so the
            // value's type here fixes the cast the matching getter makes later, e.g. Command_Port
            // is stored as uint.
            this.SetValue("On", nameof(this.Enabled), Operation.DefaultValue);
            this.SetValue("", nameof(this.MAC_Address), Operation.DefaultValue);
            this.SetValue("0.0.0.0", nameof(this.IP_Address), Operation.DefaultValue);
            this.SetValue("0.0.0.0", nameof(this.IP_Subnet_Mask), Operation.DefaultValue);
            this.SetValue("0.0.0.0", nameof(this.IP_Gateway), Operation.DefaultValue);
            this.SetValue((uint)10001, nameof(this.Command_Port), Operation.DefaultValue);
            this.SetValue(Secure_Mode.Off, nameof(this.Secure_Mode), Operation.DefaultValue);
        }

        /// <summary>
        /// This field stays null until Create runs; the DHCPSettings property reads straight from
        /// it.
        /// </summary>
        private DHCPSettings _dHCP;
        public void Create(CORIOmaster configuration)
        {
            this.Configuration = configuration;
            this._dHCP = this.Configuration.ModelBuilder.Create<DHCPSettings>();
        }

        /// <summary>
        /// Deep copy because UI
        /// </summary>
        /// <returns></returns>
        public EthernetSettings DeepCopy()
        {
            // DHCPSettings is marked XmlIgnore, so this round trip drops it; it is deep-copied on
            // its own after deserialising.
            XmlSerializer writer = new XmlSerializer(typeof(EthernetSettings));
            EthernetSettings es = null;

            // Tell the XmlSerializer to handle our classes
            using (MemoryStream ms = new MemoryStream())
            {
                writer.Serialize(ms, this);
                // Serialize leaves the stream positioned at its end, so Deserialize would read
                // nothing without rewinding to 0.
                ms.Position = 0; //You need this!
                es = (EthernetSettings)writer.Deserialize(ms);
            }

            // Copy DHCP
            es.DHCPSettings = this.DHCPSettings.DeepCopy();

            return es;
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public DHCPSettings DHCPSettings { get => this._dHCP; private set => this._dHCP = value; }

        [XmlIgnore]
        [InternalOnlyProperty]
        public string Enabled
        {
            get => (string)this.GetValue(nameof(Enabled));
            set
            {
                this.SetValueNoTrackUndo(value, nameof(Enabled));
            }
        }


        public Secure_Mode Secure_Mode
        {
            get => (Secure_Mode)this.GetValue(nameof(Secure_Mode));
            set
            {
                this.SetValueNoTrackUndo(value, nameof(Secure_Mode));
            }
        }

        [DeviceReadOnlyProperty]
        public virtual uint Command_Port
        {
            get => (uint)this.GetValue(nameof(Command_Port));
            set
            {
                this.SetValueNoTrackUndo(value, nameof(Command_Port));
            }
        }

        /// <summary>
        /// Returns true if either this object or its DHCP child has changes; a null DHCPSettings
        /// (Create not yet called) throws here.
        /// </summary>
        public override bool HasChanges()
        {
            return base.HasChanges() || this.DHCPSettings.HasChanges();
        }
        /// <summary>
        /// Accepts changes on the parent first and then on the nested DHCP settings, so the two end
        /// up in step.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();
            this.DHCPSettings.AcceptChanges();
        }

    }
}
