/*
 * Converts a layout number to a name of the form "Layout<n>", with 0 written as "NULL", and parses
 * such names back to the number.
 */
namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class LayoutNameToIntTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            if ((int)value == 0)
                return "NULL";
            return $"Layout{value}";
        }

        public override object ConvertTo(string value)
        {
            // For example, "Layout3" gives 3 and "NULL" gives 0.
            return value == "NULL" ? 0 : int.Parse(value.Replace("Layout", ""));
        }
    }
}
