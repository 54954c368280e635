// Stand-in for the Windows API Code Pack's PropertyKey and SystemProperties: the shell property keys
// FileStore asks for, each named by its canonical shell name. Written from the calls in ObsaLix.WPF (FileStore).
namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public class PropertyKey
    {
        internal PropertyKey(string canonicalName)
        {
            CanonicalName = canonicalName;
        }

        public string CanonicalName { get; }
    }

    public static class SystemProperties
    {
        public static class System
        {
            public static PropertyKey PerceivedType { get; } = new PropertyKey("System.PerceivedType");
            public static PropertyKey Size { get; } = new PropertyKey("System.Size");

            public static class Image
            {
                public static PropertyKey HorizontalSize { get; } = new PropertyKey("System.Image.HorizontalSize");
                public static PropertyKey VerticalSize { get; } = new PropertyKey("System.Image.VerticalSize");
            }

            public static class Media
            {
                public static PropertyKey Duration { get; } = new PropertyKey("System.Media.Duration");
            }

            public static class Video
            {
                public static PropertyKey FrameWidth { get; } = new PropertyKey("System.Video.FrameWidth");
                public static PropertyKey FrameHeight { get; } = new PropertyKey("System.Video.FrameHeight");
                public static PropertyKey FrameRate { get; } = new PropertyKey("System.Video.FrameRate");
                public static PropertyKey TotalBitrate { get; } = new PropertyKey("System.Video.TotalBitrate");
                public static PropertyKey Compression { get; } = new PropertyKey("System.Video.Compression");
            }
        }
    }
}
