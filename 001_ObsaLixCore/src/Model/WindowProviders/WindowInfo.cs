/*
 * Usage of one window quality on one canvas, plus lists of qualities and of these entries that can
 * be indexed by quality name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class WindowInfo
    {
        public int WindowsUsed { get; set; }
        public WindowQuality WindowQuality { get; set; }
        public CanvasInfo CanvasInfo { get; set; }

        public int MemoryUsed => WindowsUsed * WindowQuality.MemoryWeight;
        public int MemoryRemaining => CanvasInfo.MaximumMemory - MemoryUsed;
        /// <summary>
        /// Integer division rounds toward zero, e.g. 5 units left at UHQ weight 4 allows 1 window.
        /// </summary>
        public int AvailableByMemory => CanvasInfo.MemoryRemaining / WindowQuality.MemoryWeight;

        /// <summary>
        /// The tightest of the memory, scaler and canvas window limits, floored at 0 so overuse
        /// never gives a negative count.
        /// </summary>
        public int AvailableWindows => Math.Max(Math.Min(Math.Min(AvailableByMemory, WindowQuality.AvaliableByScaler), CanvasInfo.WindowsRemaining), 0);

        public override string ToString()
        {
            return $"{WindowQuality.Name} CN={CanvasInfo.Canvas.Number} WU={WindowsUsed} MU={MemoryUsed} MR={MemoryRemaining} AM={AvailableByMemory} AW={AvailableWindows}";
        }
    }

    public class WindowQualityCollection : List<WindowQuality>
    {
        public WindowQuality this[string name]
        { 
            get
            {
                // Returns the first quality with this name, or null; assignments through this
                // indexer are ignored.
                return this.FirstOrDefault(wi => wi.Name == name);
            }
            set { }
        }
    }

    public class WindowInfoCollection : List<WindowInfo>
    {
        public WindowInfo this[string name]
        {
            get
            {
                // Entries with no quality are skipped rather than throwing.
                return this.FirstOrDefault(wi => wi.WindowQuality?.Name == name);
            }
            set { }
        }
    }
}
