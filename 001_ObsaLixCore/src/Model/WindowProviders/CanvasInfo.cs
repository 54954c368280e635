/*
 * Per-canvas usage totals, summed over one WindowInfo per window quality and recomputed on every
 * read.
 */
using System.Linq;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class CanvasInfo
    {
        public Canvas Canvas { get; set; }

        public int MaximumWindows { get; set; }
        /// <summary>
        /// Memory budget defaults to 16 units, e.g. two UHQ windows at 4 each plus three HQ at 1
        /// each use 11 and leave 5.
        /// </summary>
        public int MaximumMemory { get; set; } = 16;

        public int WindowsUsed => WindowInfoForEachQuality.Sum(wi => wi.WindowsUsed);
        public int WindowsRemaining => MaximumWindows - WindowsUsed;

        public int MemoryUsed => WindowInfoForEachQuality.Sum(wi => wi.MemoryUsed);
        public int MemoryRemaining => MaximumMemory - MemoryUsed;

        public WindowInfoCollection WindowInfoForEachQuality { get; set; } = new WindowInfoCollection();

        /// <summary>
        /// Only memory overuse counts as an error; going past MaximumWindows does not.
        /// </summary>
        public bool HasErrors => MemoryRemaining < 0;

        public override string ToString()
        {
            return $"{Canvas.Number} WU={WindowsUsed} WR={WindowsRemaining} MU={MemoryUsed} MR={MemoryRemaining}";
        }
    }
}
