/*
 * Base for cards holding output connectors and listing their supported resolutions. The
 * constructor marks the card category as output and creates the connector collection, passing this
 * card to it. Serialising writes each connector as a child element named after its runtime type.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public abstract class OutputCard : Card, IOutputCard
    {
        [XmlIgnore]
        [InternalOnlyProperty]
        public abstract IEnumerable<Resolution> Resolutions { get; }

        [XmlIgnore]
        [InternalOnlyProperty]
        public OutputConnectorCollection OutputConnectors { get; }

        public override IEnumerable<Connector> GetConnectors()
        {
            foreach (var conn in OutputConnectors)
                yield return conn;
        }

        public OutputCard()
        {
            SetValue(AllowedCardCategory.Output, "AllowedCardCategory", Operation.DefaultValue, true);
            OutputConnectors = new OutputConnectorCollection(this);
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);

            foreach (var output in GetConnectors())
            {
                var element = new XElement(output.GetType().Name);
                node.Add(element);
                output.OnSerialise(element, manager);
            }
        }

        /// <summary>
        /// Applies the referenced connector's lock values to every other video output connector on
        /// this card, skipping the referenced one so it is never applied to itself.
        /// </summary>
        public void ApplyLockValues(VideoOutputConnector referenced)
        {
            foreach (var conn in OutputConnectors.OfType<VideoOutputConnector>())
                if (conn != referenced)
                    conn.ApplyLockValues(referenced);
        }
    }
}
