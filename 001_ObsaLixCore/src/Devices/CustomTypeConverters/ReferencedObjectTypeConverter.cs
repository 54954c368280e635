/*
 * Writes any DaltalinBase as its FullName, or NULL otherwise, and reads it back from
 * Configuration.Aliases.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedObjectTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as DaltalinBase)?.FullName ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			// Matches Alias or FullName; with no match the result is null rather than a
			// placeholder.
			return Configuration.Aliases.Where(i => i.Alias == value || i.FullName == value).FirstOrDefault();
		}

	}
}
