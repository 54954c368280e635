/*
 * Renders a CanvasLayoutCollection as one string that joins the FullName of each layout with ", ".
 * Converting that text back is not supported.
 */
using ObsaLix.Core.Model;
using System;
using System.Linq;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class LayoutListToStringListTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            return String.Join(", ", (value as CanvasLayoutCollection).Select(w => w.FullName));
        }

        public override object ConvertTo(string value)
        {
            // The joined names are not parsed back, so any attempt to convert from text fails
            // here.
            throw new NotSupportedException();
        }
    }
}
