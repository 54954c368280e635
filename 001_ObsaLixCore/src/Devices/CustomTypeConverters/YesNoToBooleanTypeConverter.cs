/*
 * Writes a boolean as "Yes" or "No". Reading treats "yes" or "true" in any case as true and all
 * other text as false.
 */
namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class YesNoToBooleanTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			if (!((bool)value))
			{
				return "No";
			}

			return "Yes";
		}

		public override object ConvertTo(string value)
		{
			return (value.ToUpperInvariant() == "YES" || value.ToUpperInvariant() == "TRUE");
		}

	}
}
