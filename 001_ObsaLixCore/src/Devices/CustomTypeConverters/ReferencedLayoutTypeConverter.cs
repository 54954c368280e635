/*
 * Writes a layout as its FullName, or DaltalinBase.NULL for anything else, and reads it back by
 * FullName from Configuration.Layouts.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedLayoutTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as Layout)?.FullName ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			// No match gives Layout.NoLayout.
			return Configuration.Layouts.Where(l => l.FullName == value).DefaultIfEmpty(Layout.NoLayout).First();
		}
	}
}
