/*
 * Renders a CanvasWindowCollection as one string that joins the FullName of each window with ", ".
 * Converting that text back is not supported.
 */
using ObsaLix.Core.Model;
using System;
using System.Linq;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class WindowListToStringListTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            return String.Join(", ", (value as CanvasWindowCollection).Select(w => w.FullName));
        }

        public override object ConvertTo(string value)
        {
            // The joined names are not parsed back, so any attempt to convert from text fails
            // here.
            throw new NotSupportedException();
        }
    }
}
