/*
 * Statistics for one configuration: its scaler groups, window qualities and per-canvas usage,
 * filled in by WindowQualityProvider.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class ConfigurationInfo
    {
        public CORIOmaster Configuration { get; set; }
        public List<WindowQuality> WindowQualities { get; private set; } = new List<WindowQuality>();
        public List<ScalerGroup> Groups { get; private set; } = new List<ScalerGroup>();
        public List<CanvasInfo> CanvasInfos { get; private set; } = new List<CanvasInfo>();

        public bool HasErrors => Groups.Any(g => g.HasErrors) || CanvasInfos.Any(ci => ci.HasErrors);
       
        /// <summary>
        /// True only when every group has exactly zero left; with no groups it is also true.
        /// </summary>
        public bool IsFull => Groups.All(g => g.Remaining == 0);

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Scans the canvas entries in quality order (UHQ, EHQ, HQ, Preview with the base provider)
        /// and returns the first TypeID not above the request that still has room, e.g. 2048 with
        /// EHQ full gives 1024; with none it returns 0, which is also Preview's TypeID.
        /// </summary>
        public int RequestWindowQuality(int desiredWindowQuality, int canvasIndex)
        {
            return CanvasInfos[canvasIndex].WindowInfoForEachQuality
                .Where(wi => wi.AvailableWindows > 0 && wi.WindowQuality.TypeID <= desiredWindowQuality)
                .FirstOrDefault()?.WindowQuality.TypeID ?? 0;
        }
    }

    /// <summary>
    /// Fallback with a single scaler group of capacity 1.
    /// </summary>
    public class UnknownVariableWindowQualityProvider : WindowQualityProvider
    {
        protected override void CreateGroups(ConfigurationInfo configurationInfo)
        {
            configurationInfo.Groups.Add(new ScalerGroup() { Number = 1, Maximum = 1 });
        }
    }
}
