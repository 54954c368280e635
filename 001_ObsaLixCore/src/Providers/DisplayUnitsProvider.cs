using System;
using System.Globalization;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Providers
{
	/// <summary>
	/// Converts between wall pixels and the units the editor shows. In Physical mode one wall pixel
	/// is 100 microns (as in WallPixelHelper), so 254 pixels make an inch and 10 make a millimetre.
	/// In Canvas mode, and for CanvasPoints, a wall pixel is shown as it is.
	/// </summary>
	public class DisplayUnitsProvider : IDisplayUnitsProvider
	{
		private const double MicronsPerWallPixel = 100.0;

		public double WallPixelsToDisplayUnits(int wallPixels, PixelMode pixelMode, DisplayUnits displayUnits)
		{
			return wallPixels / WallPixelsPerUnit(pixelMode, displayUnits);
		}

		public int DisplayUnitsToWallPixels(double displayValue, PixelMode pixelMode, DisplayUnits displayUnits, CultureInfo culture)
		{
			return (int)Math.Round(displayValue * WallPixelsPerUnit(pixelMode, displayUnits));
		}

		private static double WallPixelsPerUnit(PixelMode pixelMode, DisplayUnits displayUnits)
		{
			if (pixelMode == PixelMode.Canvas) return 1.0;

			switch (displayUnits)
			{
				case DisplayUnits.Inches:
					return 25400.0 / MicronsPerWallPixel;
				case DisplayUnits.Millimeters:
					return 1000.0 / MicronsPerWallPixel;
				default:
					return 1.0;
			}
		}
	}
}
