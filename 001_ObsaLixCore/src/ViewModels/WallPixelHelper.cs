/*
 * Converts between micron values and wall pixels according to the editor pixel mode. The mode is
 * read from application settings on every call, so a mode change applies from the next conversion.
 * In Physical mode one wall pixel is 100 microns; in Canvas mode values pass through one to one.
 */
using ObsaLix.Core.Services;
using MvvmCross.Platform;
using System;

namespace ObsaLix.Core.ViewModels
{
    public class WallPixelHelper
    {
        /// <summary>
        /// Scale used only in Physical mode.
        /// </summary>
        private static readonly int MICRONS_PER_WALL_PIXEL = 100;

        /// <summary>
        /// Rounds with Math.Round's default to-even rule for midpoints: 250 microns gives 2.5 and
        /// then 2, while 350 gives 3.5 and then 4. A mode matching neither case returns 0.
        /// </summary>
        public static int MicronsToWallPixels(int microns)
        {
            var appService = Mvx.Resolve<IApplicationService>();
            var pixelUnit = appService.ApplicationSettings.EditorPixelMode;
            double value = 0;

            switch (pixelUnit)
            {
                case PixelMode.Physical:
                    value = ((double)microns / MICRONS_PER_WALL_PIXEL);
                    break;
                case PixelMode.Canvas:
                    value = ((double)microns / 1);
                    break;
            }

            return (int)Math.Round(value, 0);
        }

        /// <summary>
        /// Truncates toward zero instead of rounding, so in Canvas mode 12.9 becomes 12. A round
        /// trip can lose detail: 250 microns becomes 2 wall pixels and then 200 microns. A mode
        /// matching neither case returns 0.
        /// </summary>
        public static int WallPixelsToMicrons(double wallPixels)
        {
            var appService = Mvx.Resolve<IApplicationService>();
            var pixelUnit = appService.ApplicationSettings.EditorPixelMode;
            int value = 0;

            switch (pixelUnit)
            {
                case PixelMode.Physical:
                    value = (int)(wallPixels * MICRONS_PER_WALL_PIXEL);
                    break;
                case PixelMode.Canvas:
                    value = (int)(wallPixels * 1);
                    break;
            }

            return value;
        }
    }
}
