/*
 * Scaler capacity shared by the qualities assigned to it; usage is recomputed on read, e.g.
 * Maximum 12 with one UHQ (4) and three HQ (1 each) leaves 5.
 */
using System.Linq;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class ScalerGroup
    {
        public int Number { get; set; }
        public int Maximum { get; set; }
        public int Used => WindowQualities.Sum(wi => wi.WindowCount * wi.ScalerWeight);
        public int Remaining => Maximum - Used;

        public WindowQualityCollection WindowQualities { get; set; } = new WindowQualityCollection();

        public bool HasErrors => Remaining < 0;

        public override string ToString()
        {
            return $"{Number} M={Maximum} U={Used} R={Remaining}";
        }
    }
}
