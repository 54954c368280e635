/*
 * Converts AnalogType values to and from text, mapping the enum name CVYC to the text CV+YC in
 * both directions.
 */
using System;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class AnalogTypeTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			string res = value.ToString();

			if (res.Equals("CVYC", StringComparison.OrdinalIgnoreCase))
			{
				res = "CV+YC";
			}

			return res;
		}

		public override object ConvertTo(string value)
		{
			string analog = value;

			if (analog != null)
			{
				if (analog.Equals("CV+YC", StringComparison.OrdinalIgnoreCase))
				{
					analog = "CVYC";
				}

				// Parsing ignores case; an unknown name throws ArgumentException.
				return (AnalogType)Enum.Parse(typeof(AnalogType), analog, true);
			}

			// Null text maps to RGBHV.
			return AnalogType.RGBHV;
		}

	}
}
