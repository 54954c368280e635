/*
 * Writes a window number as plain digits. It reads back "NULL" as 0, and text such as "Window4" or
 * "4" as the number.
 */
namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class WindowNameToIntTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            return value.ToString();
        }

        public override object ConvertTo(string value)
        {
            // The "Window" prefix is removed if present, so both "Window4" and "4" parse to 4.
            return value == "NULL" ? 0 : int.Parse(value.Replace("Window", ""));
        }
    }
}
