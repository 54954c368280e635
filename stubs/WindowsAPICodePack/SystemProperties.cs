// Stand-in for the Windows API Code Pack's PropertyKey and SystemProperties: the shell property keys
// FileStore asks for, told apart by identity. Written from the calls in ObsaLix.WPF (FileStore).
namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public class PropertyKey
    {
        internal PropertyKey()
        {
        }
    }

    public static class SystemProperties
    {
        public static class System
        {
            public static PropertyKey PerceivedType { get; } = new PropertyKey();
            public static PropertyKey Size { get; } = new PropertyKey();

            public static class Image
            {
                public static PropertyKey HorizontalSize { get; } = new PropertyKey();
                public static PropertyKey VerticalSize { get; } = new PropertyKey();
            }

            public static class Media
            {
                public static PropertyKey Duration { get; } = new PropertyKey();
            }

            public static class Video
            {
                public static PropertyKey FrameWidth { get; } = new PropertyKey();
                public static PropertyKey FrameHeight { get; } = new PropertyKey();
                public static PropertyKey FrameRate { get; } = new PropertyKey();
                public static PropertyKey TotalBitrate { get; } = new PropertyKey();
                public static PropertyKey Compression { get; } = new PropertyKey();
            }
        }
    }
}
