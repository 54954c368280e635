namespace ObsaLix.Core.Extensions
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// String helpers for device replies and user input. The reply parsers that read "name = value"
	/// lines are in ObsaLix.Core.Messaging.Messages.StringExtensions.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Splits a device reply line at the commas that are outside double quotes. Quoted fields
		/// keep their quotes (callers trim them), and a backslash inside quotes escapes the next
		/// character. Example: 1,"a, b",3 gives 1 / "a, b" / 3.
		/// </summary>
		public static string[] SplitCSV(this string line)
		{
			var fields = new List<string>();
			var field = new StringBuilder();
			var inQuotes = false;

			for (int i = 0; i < line.Length; i++)
			{
				var c = line[i];
				if (inQuotes && c == '\\' && i + 1 < line.Length)
				{
					field.Append(c).Append(line[++i]);
				}
				else if (c == '"')
				{
					inQuotes = !inQuotes;
					field.Append(c);
				}
				else if (c == ',' && !inQuotes)
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
				{
					field.Append(c);
				}
			}
			fields.Add(field.ToString());

			return fields.ToArray();
		}

		/// <summary>
		/// True when the text is an absolute URI; otherwise false, with the parser's exception
		/// (its message is shown to the user).
		/// </summary>
		public static bool ValidateUri(this string uri, out Exception exception)
		{
			try
			{
				new Uri(uri, UriKind.Absolute);
				exception = null;
				return true;
			}
			catch (UriFormatException ex)
			{
				exception = ex;
				return false;
			}
		}
	}
}
