/*
 * OutputConnector is the base for output connectors, fixing the connector type to "Out" and the
 * alias pattern to "s{0}o{1}".
 */
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.Model
{
	public abstract class OutputConnector : Connector
	{
		public OutputConnector()
		{
		}

		public override string ConnectorType {
			get { return "Out"; }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public override string AliasFormat {
			get { return "s{0}o{1}"; }
		}
	}
}
