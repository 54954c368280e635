/*
 * Models the MEDIA_4K input card, which owns Ethernet/DHCP settings, media storage and two
 * Media4KInputConnectors, all built through Configuration.ModelBuilder in Create. Create must run
 * before serialisation or before reading AvipEthernetSettings, because until then the settings and
 * Storage are unset. OnSerialise writes Networking (with a nested DHCP node) and Storage child
 * elements before the base output. OnDeserialise reads the base first and then those children.
 * StatusMessage replaces the base text for boot and update states, and IsPlaying reports whether
 * any connector's queue is active.
 */
using System.Linq;
using System.Xml.Serialization;
using static ObsaLix.Core.Providers.ObjectCreator;
using ObsaLix.Core.Model.Storage;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using System.Xml.Linq;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// The attribute string equals CardTypeID, which the constructor stores as the default
    /// CardType.
    /// </summary>
    [CardType("MEDIA_4K IN")]
    public class Media4KInputCard : InputCard, IMediaStorage, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "MEDIA_4K IN";

        /// <summary>
        /// Excluded from XML serialization; OnSerialise writes it into its own Storage element
        /// instead.
        /// </summary>
        [XmlIgnore]
        public MediaStorage Storage { get; set; }

        public Media4KInputCard()
        {
            this.SetValue(CardTypeID, "CardType", defaultValue: true);
            this.SetValue(ModuleStatus.READY, "Status", defaultValue: true);
        }
        
        /// <summary>
        /// Assigned only in Create, so it is null before that.
        /// </summary>
        AvipEthernetSettings _avipEthernetSettings;
        /// <summary>
        /// Configuration is assigned first because every builder call below goes through it. Each
        /// call adds two connectors, so calling it twice leaves four.
        /// </summary>
        public void Create(CORIOmaster configuration)
        {
            this.Configuration = configuration;
            _avipEthernetSettings = Configuration.ModelBuilder.Create<AvipEthernetSettings>(with(this));
            this.Storage = Configuration.ModelBuilder.Create<MediaStorage>(with(this));

            InputConnectors.Add(Configuration.ModelBuilder.Create<Media4KInputConnector>(with(Configuration)));
            InputConnectors.Add(Configuration.ModelBuilder.Create<Media4KInputConnector>(with(Configuration)));
        }

        /// <summary>
        /// The card's device id (its FullName), which the 4K file messages name as their input.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public string Id => FullName;

        [XmlIgnore]
        public AvipEthernetSettings AvipEthernetSettings
        {
            get { return _avipEthernetSettings; }
        }

        public override string StatusMessage
        {
            get
            {
                var returnValue = base.StatusMessage;

                // SHUTDOWN and BOOTING share the booting text. Any other status keeps the base
                // message.
                switch (Status)
                {
                    case ModuleStatus.SHUTDOWN:
                    case ModuleStatus.BOOTING:
                        returnValue = Resources.LocalStrings.Module_Status_Booting;
                        break;
                    case ModuleStatus.UPDATING:
                        returnValue = Resources.LocalStrings.Module_Status_Updating;
                        break;
                    case ModuleStatus.BOOTFAILED:
                        returnValue = Resources.LocalStrings.Module_Status_BootFailed;
                        break;
                    case ModuleStatus.UPDATEFAILED:
                        returnValue = Resources.LocalStrings.Module_Status_UpdateFailed;
                        break;
                }
                return returnValue;
            }
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            // Builds Networking > DHCP. The Ethernet settings are written into Networking and the
            // DHCP settings into DHCP.
            var networkingNode = new XElement(node.PrefixWithParentNodeName("Networking"));
            node.Add(networkingNode);


            var dhcpNode = new XElement(networkingNode.PrefixWithParentNodeName("DHCP"));
            networkingNode.Add(dhcpNode);

            AvipEthernetSettings.Serialise(networkingNode, manager);
            AvipEthernetSettings.AvipDhcpSettings.Serialise(dhcpNode, manager);

            var storageNode = new XElement(node.PrefixWithParentNodeName("Storage"));
            node.Add(storageNode);

            Storage.Serialise(storageNode, manager);

            // The base output comes after the child elements have been added.
            base.OnSerialise(node, manager);
        }

        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);

            var networkingNode = node.Element(node.PrefixWithParentNodeName("Networking"));

            // A missing Networking element also skips Storage.
            if (networkingNode == null)
                return;


            var dhcpNode = networkingNode.Element(networkingNode.PrefixWithParentNodeName("DHCP"));

            // The Ethernet settings are read only when the DHCP child exists.
            if (dhcpNode != null)
            {
                AvipEthernetSettings.Deserialise(networkingNode, manager);
                AvipEthernetSettings.AvipDhcpSettings.Deserialise(dhcpNode, manager);
            }

            var storageNode = node.Element(node.PrefixWithParentNodeName("Storage"));

            if (storageNode == null)
                return;

            Storage.Deserialise(storageNode, manager);
        }

        /// <summary>
        /// True if any connector's queue is not Idle (stopped). Every connector must be a
        /// Media4KInputConnector, otherwise this throws a NullReferenceException.
        /// </summary>
        public bool IsPlaying
        {
            get
            {

                // Any stops at the first non-Idle connector. An empty connector list gives false.
                return InputConnectors.Select(connector =>
                {
                    return (connector as Media4KInputConnector).ActiveQueue.Status;
                }).Any(state => state != Playlists.PlayerStatus.Idle);
            }
        }
    }
}
