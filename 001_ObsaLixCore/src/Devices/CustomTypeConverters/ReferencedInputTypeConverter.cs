/*
 * Writes an input connector as its FullName, or DaltalinBase.NULL for anything else. Reading
 * searches Configuration.AllInputs.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedInputTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as InputConnector)?.FullName ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			// Matches Alias or FullName; the first match in list order wins, else
			// NoInputConnector.
			return Configuration.AllInputs.Where(i => i.Alias == value || i.FullName == value).DefaultIfEmpty(InputConnector.NoInputConnector).First();
		}

	}
}
