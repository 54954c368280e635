/*
 * Base for cards holding input connectors. The constructor marks the card category as input and
 * creates the connector collection, passing this card to it. Serialising writes each connector as
 * a child element named after its runtime type.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public abstract class InputCard : Card, IInputCard
    {
        [XmlIgnore]
        [InternalOnlyProperty]
        public InputConnectorCollection InputConnectors { get; }

        public override IEnumerable<Connector> GetConnectors()
        {
            foreach (var conn in InputConnectors)
                yield return conn;
        }

        public InputCard()
        {
            SetValue(AllowedCardCategory.Input, "AllowedCardCategory", Operation.DefaultValue, true);
            InputConnectors = new InputConnectorCollection(this);
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);

            foreach (var input in GetConnectors())
            {
                // The element is attached to the card's node before the connector writes its own
                // content into it.
                var element = new XElement(input.GetType().Name);
                node.Add(element);
                input.OnSerialise(element, manager);
            }
        }
    }
}
