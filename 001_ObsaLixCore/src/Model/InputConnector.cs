/*
 * Names input connectors "In" with auto aliases "s{slot}i{number}", e.g. "Slot3.In2" and "s3i2",
 * and holds one shared NoInputConnector instance.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public abstract class InputConnector : Connector
    {
        public override string ConnectorType { get { return "In"; } }

        [XmlIgnore]
        [InternalOnlyProperty]
        public override string AliasFormat { get { return "s{0}i{1}"; } }

        public static readonly NoInputConnector NoInputConnector = new NoInputConnector();

    }
}
