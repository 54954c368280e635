/*
 * One window quality with its scaler and memory cost, linked to its group and to its WindowInfo on
 * each canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class WindowQuality
    {
        public string Name { get; set; }
        public int TypeID { get; set; }
        public int ScalerWeight { get; set; }
        public int MemoryWeight { get; set; }

        public ScalerGroup Group { get; set; }

        public List<WindowInfo> WindowInfoForEachCanvas { get; set; } = new List<WindowInfo>();

        /// <summary>
        /// Counts windows of this quality across all canvases.
        /// </summary>
        public int WindowCount => WindowInfoForEachCanvas.Sum(wi => wi.WindowsUsed);

        public int ScalersUsed => WindowCount * ScalerWeight;
        
        public int MemoryUsed => WindowCount * MemoryWeight;
        
        /// <summary>
        /// Group capacity left divided by this quality's weight, floored at 0, e.g. 6 left at EHQ
        /// weight 2 gives 3.
        /// </summary>
        public int AvaliableByScaler => Math.Max(Group.Remaining / ScalerWeight, 0);

        public override string ToString()
        {
            return $"{Name} SW={ScalerWeight} MW={MemoryWeight} GN={Group.Number} WC={WindowCount} SU={ScalersUsed} MU={MemoryUsed} AS={AvaliableByScaler}";
        }
    }
}
