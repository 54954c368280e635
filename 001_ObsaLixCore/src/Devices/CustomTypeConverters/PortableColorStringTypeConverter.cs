/*
 * Writes a PortableColor as its RGB value in text, and writes "0" for anything else. Null text
 * reads back as a new default color.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class PortableColorStringTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			return value is PortableColor? (value as PortableColor).RGB.ToString(): "0";
		}

		public override object ConvertTo(string value)
		{
			return ((value != null) ? (PortableColor.Parse(value)) : (new PortableColor()));
		}

	}
}
