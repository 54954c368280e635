using ObsaLix.Core.ViewModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ObsaLix.WPF.Converters.Wall
{
    /// <summary>
    /// A length in microns → wall pixels on the editor canvas (WallPixelHelper), e.g. an item's
    /// Width → the width of its control.
    /// </summary>
    public class MicronsToWallPixelsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)WallPixelHelper.MicronsToWallPixels(System.Convert.ToInt32(value, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// [canvas Width or Height, position in microns] → the canvas coordinate: half the canvas plus
    /// the position in wall pixels, as PreviewVideoClipBehavior and CanvasControl.PerformMultiSelect
    /// compute it (the canvas centre is the wall's origin).
    /// </summary>
    public class CanvasPositionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is double canvasSize) || double.IsNaN(canvasSize) || values[1] == DependencyProperty.UnsetValue)
            {
                return 0.0;
            }

            return canvasSize / 2 + WallPixelHelper.MicronsToWallPixels(System.Convert.ToInt32(values[1], culture));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
