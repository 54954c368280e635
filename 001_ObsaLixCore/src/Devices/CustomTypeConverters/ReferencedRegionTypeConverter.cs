/*
 * Writes a region as its FullName, or DaltalinBase.NULL otherwise, and reads it back from
 * Configuration.Regions.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedRegionTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as Region)?.FullName ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			// Text that matches no region gives null.
			return Configuration.Regions.Where(i => i.FullName == value).DefaultIfEmpty(null).First();
		}

	}
}
