using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Configurations
{
    /// <summary>
    /// Turns each storyboard region into keyframes that move its window on the output.
    /// </summary>
    public class MWPRegionStoryboardBuilder
    {

        public Model.Storyboard Storyboard { get; }

        public MWPRegionStoryboardBuilder(Model.Storyboard storyboard)
        {
            Storyboard = storyboard;
        }

        public void CreateKeyframes(int displayWidth, int displayHeight)
        {
            // Every change lasts 500 ms.
            int defaultMillisecords = 500;

            foreach (var sr in Storyboard.Regions)
            {
                var values = MWPWindowValues.From(sr, displayWidth, displayHeight);          
                CreateKeyframe(values.targetObject, "CanWidth", defaultMillisecords, values.ncw, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanHeight", defaultMillisecords, values.nch, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanXCentre", defaultMillisecords, values.ncx, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanYCentre", defaultMillisecords, values.ncy, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "BdrPixWidth", defaultMillisecords, values.nbpw, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "BdrRGB", defaultMillisecords, values.nbpc, KeyFrameType.Linear);
                // Z order jumps rather than blends, since it is an integer stacking rank.
                CreateKeyframe(values.targetObject, "Zorder", defaultMillisecords, values.nzo, KeyFrameType.Discrete);
            }
        }
        private void CreateKeyframe(DaltalinBase targetObject, string targetProperty, int duration, object value, KeyFrameType interpolation)
        {
            var k = Storyboard.Configuration.ModelBuilder.Create<Keyframe>(new { Storyboard.Configuration });
            // Keyframe text is "(target.property,duration,value,interpolation)".
            k.StringList = $"({targetObject.FullName}.{targetProperty},{duration},{value},{interpolation})";
            Storyboard.Animations.Add(k);
        }
    }

    public struct MWPWindowValues
    {
        public Window targetObject { get; set; }
        public int ncw { get; set; }
        public int nch { get; set; }
        public int ncx { get; set; }
        public int ncy { get; set; }
        public int nbpw { get; set; }
        public int nbpc { get; set; }
        public int nzo { get; set; }
        /// <summary>
        /// Region sizes and centres are fractions of the display, converted to pixels here.
        /// </summary>
        public static MWPWindowValues From(Model.StoryboardRegion sr, int displayWidth, int displayHeight)
        {
            MWPWindowValues result = default(MWPWindowValues);
            // A 0.5-wide region on 1920 pixels with a 2-pixel border gives 960-4 = 956.
            result.ncw = (int)(sr.Width * displayWidth) - sr.Region.BdrPixWidth * 2;
            result.nch = (int)(sr.Height * displayHeight) - sr.Region.BdrPixWidth * 2;
            result.ncx = (int)(sr.OutXCentre * displayWidth);
            result.ncy = (int)(sr.OutYCentre * displayHeight);
            result.nbpw = 0;
            result.nbpc = 0;
            result.targetObject = sr.Region.VideoSource;
            // Active regions stack by window number, 1-based to 0-based; inactive regions go to 0.
            result.nzo = sr.Region.Status == RegionStatus.On ? result.targetObject.Number - 1 : 0;

            return result;
        }
    }
}
