/*
 * Converts a number to a name of the form "Stbd<n>", with 0 written as "NULL", and parses such
 * names back to the number.
 */
using System;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class StbdNameToIntTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            if ((int)value == 0)
                return "NULL";
            return $"Stbd{value}";
        }

        public override object ConvertTo(string value)
        {
            // For example, "Stbd12" gives 12 and "NULL" gives 0, which mirrors ConvertFrom.
            return value == "NULL" ? 0 : int.Parse(value.Replace("Stbd", ""));
        }
    }
}
