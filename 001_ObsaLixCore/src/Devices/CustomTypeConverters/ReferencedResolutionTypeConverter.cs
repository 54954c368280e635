/*
 * Writes a resolution by its Name rather than FullName; reading is left entirely to
 * Configuration.ResovleResolution.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class ReferencedResolutionTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return (value as Resolution)?.Name ?? DaltalinBase.NULL;
		}

		public override object ConvertTo(string value)
		{
			return Configuration.ResovleResolution(value);
		}

	}
}
