using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace ObsaLix.WPF.Converters.Wall
{
    /// <summary>
    /// A window's PreviewVideoType → the sample clip PlayVideoBehavior plays: Videos\{type}.mp4 beside
    /// the program (Broadcast, HoW, LiveEvent, Medical, Sports). A missing file shows nothing.
    /// </summary>
    public class PreviewVideoSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Videos", value + ".mp4"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
