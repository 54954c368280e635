/*
 * Escapes strings with Uri.EscapeUriString for output and unescapes them with
 * Uri.UnescapeDataString on input.
 */
using System;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class UriEscapedStringTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			// Null becomes an empty string; a value that is not a string throws
			// InvalidCastException.
			return Uri.EscapeUriString((value == null) ? (string.Empty) : ((string)value));
		}

		public override object ConvertTo(string value)
		{
			return (value == null)?(string.Empty): Uri.UnescapeDataString(value);	
		}
	}
}
