using System;
using System.Globalization;
using System.Windows.Data;

namespace ObsaLix.WPF.Converters
{
    /// <summary>
    /// Wall zoom → the scale that undoes it (1 / zoom), so an element drawn over the zoomed wall
    /// keeps its on-screen size. The parameter (the element's size at zoom 1) does not change
    /// the factor.
    /// </summary>
    public class ZoomableTextSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var zoom = System.Convert.ToDouble(value, culture);
            return zoom > 0 ? 1 / zoom : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
