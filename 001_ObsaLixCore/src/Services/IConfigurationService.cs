using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using MvvmCross.Plugins.Messenger.Subscriptions;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Holds one current CORIOmaster configuration that the load methods set, either blank, from an
    /// object or from a file; SaveAsync writes it to a file. Canvas and center cross sizes are
    /// whole pixels, while CurrentWallXPixelSize is a double and can be fractional.
    /// </summary>
    public interface IConfigurationService
    {
		/// <summary>
		/// Gets the device configuration.
		/// </summary>
        CORIOmaster Configuration { get; }

		/// <summary>
		/// Load a blank configuration.
		/// </summary>
		Task LoadBlankAsync();

		/// <summary>
		/// Loads the specified configuration.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		Task LoadAsync(CORIOmaster configuration);

		/// <summary>
		/// Loads the configuration from file.
		/// </summary>
		/// <param name="filename">The filename.</param>
		Task LoadAsync(string filename);

		/// <summary>
		/// Saves the configuration to file.
		/// </summary>
		/// <param name="filename">The filename.</param>
		Task SaveAsync(string filename);

		/// <summary>
		/// Gets the in pixels width of the editor canvas.
		/// </summary>
		int EditorCanvasWidth { get; }

		/// <summary>
		/// Gets the in pixels height of the editor canvas.
		/// </summary>
		int EditorCanvasHeight { get; }

		/// <summary>
		/// Gets the in pixels width of the center cross.
		/// </summary>
		int CenterCrossWidth { get; }

		/// <summary>
		/// Gets the in pixels height of the center cross
		/// </summary>
		int CenterCrossHeight { get; }

		/// <summary>
		/// Gets the width of the pixel.
		/// </summary>
		double CurrentWallXPixelSize { get; }

		/// <summary>
		/// Gets the canvas selected in the current configuration.
		/// </summary>
		Canvas SelectedCanvas { get; }
    }
}
