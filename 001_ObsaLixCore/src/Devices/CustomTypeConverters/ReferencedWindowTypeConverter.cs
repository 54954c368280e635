/*
 * Writes a window as its FullName, or DaltalinBase.NULL otherwise, and reads it back from
 * Configuration.Windows.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedWindowTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as Window)?.FullName ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			// Matches Alias or FullName, and gives null when nothing matches.
			return Configuration.Windows.Where(i => i.Alias == value || i.FullName == value).DefaultIfEmpty(null).First();
		}

	}
}
