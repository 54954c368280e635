/*
 * Wraps strings in double quotes with escapes for output and strips the outer quotes on input.
 */
using System;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public class QuoteStringTypeConverter : CustomTypeConverterBase
	{
		public override string ConvertFrom(object value)
		{
			string str = (value == null ? string.Empty : value.ToString());

			// A value containing a space, double quote, backslash or apostrophe is wrapped, so a"b
			// becomes "a\"b".
			if ((str.Length > 0 && str.Contains("\"") || str.Contains(" ") || str.Contains("\\") || str.Contains("'")))
			{
				// Backslashes are escaped first, so the ones added for quotes are not doubled.
				str = str.Replace("\\", "\\\\");
				str = str.Replace("\"", "\\\"");
				str = string.Format("\"{0}\"", str);
			}

			return str;
		}

		public override object ConvertTo(string value)
		{
			if (value?.StartsWith("\"") == true)
			{
				// Only the first and last characters are removed; escapes inside stay as written.
				value = value.Substring(1, value.Length - 2);
			}

			return ((value != null) ? (value) : (string.Empty));
		}
	}
}
