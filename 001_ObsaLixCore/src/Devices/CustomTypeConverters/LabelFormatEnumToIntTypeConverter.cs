/*
 * Converts a LabelFormat enum value to its underlying integer written as text, and parses such
 * integer text back into the enum.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class LabelFormatEnumToIntTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            return ((int)value).ToString();
        }

        public override object ConvertTo(string value)
        {
            // int.Parse throws on text that is not a whole number.
            return (LabelFormat)int.Parse(value);
        }
    }
}
