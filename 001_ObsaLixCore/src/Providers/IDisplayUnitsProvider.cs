/*
 * Converts between integer wall pixels and double display values, with the pixel mode and display
 * units chosen on each call.
 */
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Providers
{
	public interface IDisplayUnitsProvider
	{
		double WallPixelsToDisplayUnits(int wallPixels, PixelMode pixelMode, DisplayUnits displayUnits);

		int DisplayUnitsToWallPixels(double displayValue, PixelMode pixelMode, DisplayUnits displayUnits, System.Globalization.CultureInfo culture);
	}
}
