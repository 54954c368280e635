/*
 * Converts a TimeSpan to its total milliseconds as text, and back.
 */
using System;
using System.Globalization;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class TimeSpanMillisecondsTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return ((TimeSpan)value).TotalMilliseconds.ToString();
		}

		public override object ConvertTo(string value)
		{
			// Reading accepts only integer text, so "250" gives 250 ms.
			return TimeSpan.FromMilliseconds(int.Parse(value, CultureInfo.InvariantCulture));
		}
	}
}
