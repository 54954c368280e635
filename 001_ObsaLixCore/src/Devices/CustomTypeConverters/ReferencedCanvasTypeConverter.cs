/*
 * Writes a canvas as its FullName, or DaltalinBase.NULL for anything else. Reading looks up
 * Configuration.Canvases by FullName.
 */
using System.Linq;

using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public class ReferencedCanvasTypeConverter : CustomTypeConverterBase
    {
        public override string ConvertFrom(object value)
        {
            return (value as Canvas)?.FullName ?? DaltalinBase.NULL;
        }

        public override object ConvertTo(string value)
        {
            // The first match wins, and no match gives Canvas.NoCanvas.
            return Configuration.Canvases.Where(c => c.FullName == value).DefaultIfEmpty(Canvas.NoCanvas).First();
        }
    }
}
