/*
 * Declares the display units and pixel modes used for wall measurements, and the application
 * service contract that carries the version, settings, device list and a display-units provider,
 * and opens help files.
 */
using System;
using System.Collections.Generic;
using ObsaLix.Core.CORIOdiscover.Device;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores;
using ObsaLix.Core.Stores.IO;
using MvvmCross.Platform;
using System.Globalization;
using System.Collections.ObjectModel;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Units a wall pixel count can be shown in; IDisplayUnitsProvider conversions take one of
    /// these.
    /// </summary>
    public enum DisplayUnits
    {
        Inches,
        Millimeters,
        CanvasPoints
    }

    /// <summary>
    /// Selects whether a pixel count is read as physical or canvas pixels in those conversions.
    /// </summary>
    public enum PixelMode
    {
		Physical,
        Canvas
    }

    /// <summary>
    /// Provides common application functionality.
    /// </summary>
    public interface IApplicationService
    {
        Version ApplicationVersion { get; }

        IDisplayUnitsProvider DisplayUnitsProvider { get; set; }

        IDictionary<string, string> AppSettings { get; set; }
        
        Model.IApplicationSettings ApplicationSettings { get; set; }

        /// <summary>
        /// Unlike the provider methods, these take no pixel mode or unit argument, so any choice of
        /// them is left to the implementation.
        /// </summary>
        double WallPixelsToDisplayUnits(int wallPixels);
        int DisplayUnitsToWallPixels(double displayUnits, CultureInfo culture);

        ObservableCollection<DALTALINDeviceInfo> Devices { get; }

		void OpenHelp(string pathToHelpFile);
    }
}
