/*
 * Converts between a fraction and percent text, for example 0.5 to "50%" and back.
 */
using System.Globalization;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class PercentTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			double d = (double)value;

			// The format keeps at most two decimals.
			return string.Format(CultureInfo.InvariantCulture, "{0:0.##}%", d * 100);
		}

		public override object ConvertTo(string value)
		{
			string s = value.Replace("%", "");
			// Invariant culture makes "." the decimal separator.
			double d = double.Parse(s , CultureInfo.InvariantCulture);
			return d / 100;
		}

	}
}
