/*
 * Builds window capacity statistics for a configuration. GenerateStatistics has the subclass
 * create the scaler groups, adds the four qualities, attaches each quality to its group, and then
 * records per canvas how many windows use each quality. That order matters because qualities take
 * their groups by index and canvas entries enumerate the qualities. Each canvas and quality share
 * one WindowInfo, so all totals agree when a count changes.
 */
using System.Linq;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.WindowProviders
{
    public abstract class WindowQualityProvider
    {
        protected abstract void CreateGroups(ConfigurationInfo configurationInfo);

        public ConfigurationInfo GenerateStatistics(CORIOmaster configuration, Window excludeWindow)
        {
            var configInfo = GenerateStatistics(configuration);
            var canvasInfo = configInfo.CanvasInfos.FirstOrDefault(c => c.Canvas == excludeWindow.Canvas);
            if (canvasInfo != null)
            {
                // Lowering one count on the excluded window's canvas, matched with ==, frees its
                // scaler and memory share everywhere at once; First throws if no quality has the
                // window's WDPQ.
                var curWindowInfo = canvasInfo.WindowInfoForEachQuality.First(wi => (wi.WindowQuality.TypeID == excludeWindow.WDPQ));
                curWindowInfo.WindowsUsed -= 1;
            }

            return configInfo;
        }

        public ConfigurationInfo GenerateStatistics(CORIOmaster configuration)
        {
            ConfigurationInfo result = new ConfigurationInfo();
            result.Create(configuration);

            CreateGroups(result);
            CreateWindowQualities(result);
            AssignWindowQualityToGroups(result);

            foreach (var canvas in result.Configuration.Canvases)
            {
                AddCanvasInfo(result, canvas);
            }

            return result;
        }

        void AddCanvasInfo(ConfigurationInfo configurationInfo, Canvas canvas)
        {
            CanvasInfo canvasInfo = new CanvasInfo { Canvas = canvas, MaximumWindows = configurationInfo.Configuration.SystemSettings.MaxWindowsOnCanvas };
            foreach (var windowQuality in configurationInfo.WindowQualities)
            {
                WindowInfo windowInfo = new WindowInfo { CanvasInfo = canvasInfo, WindowQuality = windowQuality };
                // Windows whose WDPQ matches no quality TypeID are not counted anywhere.
                windowInfo.WindowsUsed = canvas.WindowList.Count(w => w.WDPQ == windowQuality.TypeID);

                canvasInfo.WindowInfoForEachQuality.Add(windowInfo);
                windowQuality.WindowInfoForEachCanvas.Add(windowInfo);
            }

            configurationInfo.CanvasInfos.Add(canvasInfo);
        }

        protected virtual void CreateWindowQualities(ConfigurationInfo configurationInfo)
        {
            // Groups[0] and Groups[1] must exist, so CreateGroups has to add at least two groups
            // for these defaults.
            configurationInfo.WindowQualities.Add(new WindowQuality() { Name = "UHQ", TypeID = 4096, ScalerWeight = 4, MemoryWeight = 4, Group = configurationInfo.Groups[0] });
            configurationInfo.WindowQualities.Add(new WindowQuality() { Name = "EHQ", TypeID = 2048, ScalerWeight = 2, MemoryWeight = 1, Group = configurationInfo.Groups[0] });
            configurationInfo.WindowQualities.Add(new WindowQuality() { Name = "HQ", TypeID = 1024, ScalerWeight = 1, MemoryWeight = 1, Group = configurationInfo.Groups[0] });
            configurationInfo.WindowQualities.Add(new WindowQuality() { Name = "Preview", TypeID = 0, ScalerWeight = 1, MemoryWeight = 1, Group = configurationInfo.Groups[1] });
        }

        private void AssignWindowQualityToGroups(ConfigurationInfo configurationInfo)
        {
            foreach (var group in configurationInfo.Groups)
            {
                // Matches by reference against the group objects assigned in
                // CreateWindowQualities.
                group.WindowQualities.AddRange(configurationInfo.WindowQualities.Where(wq => wq.Group == group));
            }
        }
    }
}
