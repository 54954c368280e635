/*
 * Networking settings model tied to a card. AvipEthernetSettings is initialised by Create, which
 * takes the card's configuration and builds a child AvipEthernetDhcpSettings through the model
 * builder. Its name is derived from the card's name. Mode, DNS and link speed hide base members
 * and write through SetValueNoTrackUndo, and accepting changes cascades to the DHCP child.
 */
using ObsaLix.Core.Devices;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class AvipEthernetSettings : EthernetSettingsBase
    {
        private AvipEthernetDhcpSettings _dhcp;

        public void Create(Card card)
        {
            // Card is set first because Configuration is read from it and FullName depends on it.
            Card = card;
            Configuration = Card.Configuration;
            _dhcp = Configuration.ModelBuilder.Create<AvipEthernetDhcpSettings>();
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public Card Card { get; set; }

        /// <summary>
        /// Read as the card's name plus ".Networking", so card "Slot1" gives "Slot1.Networking".
        /// The setter writes to the base, but this getter never reads that value back.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string FullName { get { return Card.FullName + ".Networking"; } set { base.FullName = value; } }


        public new AvipNetworkMode Mode
        {
            get { return ((AvipNetworkMode)GetValue("Mode")); }
            set { SetValueNoTrackUndo(value, "Mode"); }
        }

        [InternalOnlyProperty]
        [XmlIgnore]
        public new AvipEthernetDhcpSettings AvipDhcpSettings { get { return _dhcp; } set { _dhcp = value; } }

        public new string IP_DNS1
        {
            get { return ((string)GetValue("IP_DNS1")); }
            set { SetValueNoTrackUndo(value, "IP_DNS1"); }
        }

        public new string IP_DNS2
        {
            get { return ((string)GetValue("IP_DNS2")); }
            set { SetValueNoTrackUndo(value, "IP_DNS2"); }
        }

        [DeviceReadOnlyProperty]
        [XmlIgnore]
        public new int LinkSpeed
        {
            get { return ((int)GetValue("LinkSpeed")); }
            set { SetValueNoTrackUndo(value, "LinkSpeed"); }
        }

        /// <summary>
        /// Also accepts the DHCP child, which is null unless Create or the setter has supplied it.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();
            AvipDhcpSettings.AcceptChanges();
        }
    }

    public class AvipEthernetDhcpSettings : DHCPSettingsBase
    {
        public AvipEthernetDhcpSettings()
        {
            // Fixed name that does not depend on the owning card.
            FullName = "Networking.DHCP";
        }

        [DeviceReadOnlyProperty]
        public new string IP_DNS1
        {
            get { return ((string)GetValue("IP_DNS1")); }
            set { SetValueNoTrackUndo(value, "IP_DNS1"); }
        }

        [DeviceReadOnlyProperty]
        public new string IP_DNS2
        {
            get { return ((string)GetValue("IP_DNS2")); }
            set { SetValueNoTrackUndo(value, "IP_DNS2"); }
        }
    }
}
