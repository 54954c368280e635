/*
 * Regex helpers that split a device reply of the form "name = value" into its two sides. They
 * return whether the pattern matched and leave both outputs empty when it did not.
 */
using System.Text.RegularExpressions;


namespace ObsaLix.Core.Messaging.Messages
{
    public static class StringExtensions
    {
        public static bool TryExtractMenuValue(this string response, out string menu, out string value)
        {
            menu = string.Empty;
            value = string.Empty;
            // MENU is greedy, so the split falls at the last " = ": "A = B = C" gives the menu "A
            // = B" and the value "C". Whitespace on both sides of "=" is required, and the value
            // must not be empty.
            var m = Regex.Match(response, @"(?<MENU>.*)\s=\s(?<VALUE>.+)$");
            if (m.Success)
            {
                menu = m.Groups["MENU"].Value;
                value = m.Groups["VALUE"].Value;
            }
            return m.Success;
        }

        public static bool TryExtractPropertyValue(this string response, out string propertyName, out string value, bool usePropertyFullPath = true)
        {
            propertyName = string.Empty;
            value = string.Empty;

            var pattern = "";
            if (usePropertyFullPath)
            {
                // The text before the last dot is dropped: "X.Y.Name = 5" gives "Name" and "5",
                // and "A.B = 1.5" still gives "B" and "1.5". The value may be empty, but a
                // whitespace is required before "=".
                pattern = @".*\.+(?<PROPERTY>.*)\s=\s*(?<VALUE>.*)$";
            }
            else
            {
                pattern = @"(?<PROPERTY>.*)\s=\s*(?<VALUE>.*)$";
            }
            var m = Regex.Match(response, pattern);
            if (m.Success)
            {
                propertyName = m.Groups["PROPERTY"].Value;
                value = m.Groups["VALUE"].Value;
            }
            return m.Success;
        }

    }
}
