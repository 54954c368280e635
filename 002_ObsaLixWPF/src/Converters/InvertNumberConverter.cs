using System;
using System.Globalization;
using System.Windows.Data;

namespace ObsaLix.WPF.Converters
{
    /// <summary>
    /// A number → its negative, e.g. a rotation of 30 degrees → -30 to turn it back.
    /// </summary>
    public class InvertNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return -System.Convert.ToDouble(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return -System.Convert.ToDouble(value, culture);
        }
    }
}
