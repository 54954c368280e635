/*
 * Turns the regions of one storyboard into animation keyframes for the window each region shows.
 * For every storyboard region, MWPWindowValues converts fractional size and centre into pixels for
 * the given display. The builder then appends seven keyframes to the storyboard: size, centre,
 * border width and border colour as linear 500 ms transitions, and z-order as a discrete step.
 * Each keyframe is stored as a text tuple of target name and property, duration, value and
 * interpolation.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Configurations
{
    public class MWPRegionStoryboardBuilder
    {

        public Model.Storyboard Storyboard { get; }

        public MWPRegionStoryboardBuilder(Model.Storyboard storyboard)
        {
            Storyboard = storyboard;
        }

        public void CreateKeyframes(int displayWidth, int displayHeight)
        {
            int defaultMillisecords = 500;

            foreach (var sr in Storyboard.Regions)
            {
                var values = MWPWindowValues.From(sr, displayWidth, displayHeight);          
                CreateKeyframe(values.targetObject, "CanWidth", defaultMillisecords, values.CanWidth, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanHeight", defaultMillisecords, values.CanHeight, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanXCentre", defaultMillisecords, values.CanXCentre, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "CanYCentre", defaultMillisecords, values.CanYCentre, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "BdrPixWidth", defaultMillisecords, values.BdrPixWidth, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "BdrRGB", defaultMillisecords, values.BdrRGB, KeyFrameType.Linear);
                CreateKeyframe(values.targetObject, "Zorder", defaultMillisecords, values.Zorder, KeyFrameType.Discrete);
            }
        }
        private void CreateKeyframe(DaltalinBase targetObject, string targetProperty, int duration, object value, KeyFrameType interpolation)
        {
            var k = Storyboard.Configuration.ModelBuilder.Create<Keyframe>(new { Storyboard.Configuration });
            // Example: a window whose FullName is W1, animated to width 960, gives
            // (W1.CanWidth,500,960,Linear), since the enum formats by name.
            k.StringList = $"({targetObject.FullName}.{targetProperty},{duration},{value},{interpolation})";
            Storyboard.Animations.Add(k);
        }
    }

    public struct MWPWindowValues
    {
        public Window targetObject { get; set; }
        public int CanWidth { get; set; }
        public int CanHeight { get; set; }
        public int CanXCentre { get; set; }
        public int CanYCentre { get; set; }
        public int BdrPixWidth { get; set; }
        public int BdrRGB { get; set; }
        public int Zorder { get; set; }
        /// <summary>
        /// Converts one storyboard region's fractions into pixel values and takes the region's
        /// video source window as the keyframe target.
        /// </summary>
        public static MWPWindowValues From(Model.StoryboardRegion sr, int displayWidth, int displayHeight)
        {
            MWPWindowValues result = default(MWPWindowValues);
            // Size is the display fraction minus the border on both sides; with Width 0.5, a
            // display width of 1920 and a 4-pixel border, CanWidth is 960 - 8 = 952. The cast
            // truncates toward zero.
            result.CanWidth = (int)(sr.Width * displayWidth) - sr.Region.BdrPixWidth * 2;
            result.CanHeight = (int)(sr.Height * displayHeight) - sr.Region.BdrPixWidth * 2;
            // Centres are scaled with no border adjustment; an OutXCentre of 0.25 on a 1920-pixel
            // display gives 480.
            result.CanXCentre = (int)(sr.OutXCentre * displayWidth);
            result.CanYCentre = (int)(sr.OutYCentre * displayHeight);
            // The border width and colour keyframes always target zero.
            result.BdrPixWidth = 0;
            result.BdrRGB = 0;
            result.targetObject = sr.Region.VideoSource;
            // Regions that are on get the window number minus one, so window 3 gets 2; regions
            // that are off get 0.
            result.Zorder = sr.Region.Status == RegionStatus.On ? result.targetObject.Number - 1 : 0;

            return result;
        }
    }
}
