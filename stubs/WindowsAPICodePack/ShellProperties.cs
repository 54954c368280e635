// Stand-in for the Windows API Code Pack's shell property store (ShellProperties, IShellProperty).
// It reads what the file itself tells: its length, its kind from the extension, and an image's pixel size
// from its header (PNG, GIF, BMP, JPEG). Anything it cannot read (media duration, video stream data) has a
// null value. Written from the calls in ObsaLix.WPF (FileStore).
using System;
using System.IO;
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public interface IShellProperty
    {
        object ValueAsObject { get; }
    }

    public class ShellProperties
    {
        // The shell's perceived types: 0 unknown, 2 image, 3 audio, 4 video.
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };
        private static readonly string[] AudioExtensions = { ".mp3", ".wav", ".wma", ".aac", ".flac" };
        private static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov", ".avi", ".wmv", ".mkv", ".mpg", ".mpeg", ".ts" };

        private readonly string _path;

        internal ShellProperties(string path)
        {
            _path = path;
        }

        public IShellProperty GetProperty(PropertyKey key)
        {
            object value = null;
            if (key == SystemProperties.System.Size)
                value = (ulong)new FileInfo(_path).Length;
            else if (key == SystemProperties.System.PerceivedType)
                value = PerceivedType(Path.GetExtension(_path).ToLowerInvariant());
            else if (key == SystemProperties.System.Image.HorizontalSize || key == SystemProperties.System.Image.VerticalSize)
            {
                var size = ReadImageSize();
                if (size != null)
                    value = key == SystemProperties.System.Image.HorizontalSize ? size.Item1 : size.Item2;
            }
            return new ShellProperty(value);
        }

        private static int PerceivedType(string extension)
        {
            if (ImageExtensions.Contains(extension)) return 2;
            if (AudioExtensions.Contains(extension)) return 3;
            if (VideoExtensions.Contains(extension)) return 4;
            return 0;
        }

        /// <summary>
        /// Width and height from the image header, or null when the format is not one of those read here.
        /// </summary>
        private Tuple<uint, uint> ReadImageSize()
        {
            var data = File.ReadAllBytes(_path);
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
                return Tuple.Create(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            if (data.Length >= 10 && data[0] == (byte)'G' && data[1] == (byte)'I' && data[2] == (byte)'F')
                return Tuple.Create((uint)(data[6] | data[7] << 8), (uint)(data[8] | data[9] << 8));
            if (data.Length >= 26 && data[0] == (byte)'B' && data[1] == (byte)'M')
                return Tuple.Create((uint)Math.Abs(BitConverter.ToInt32(data, 18)), (uint)Math.Abs(BitConverter.ToInt32(data, 22)));
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // Walks the JPEG segments to the first start-of-frame marker (C0-CF except C4, C8, CC),
                // which holds height then width.
                var i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    var marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return Tuple.Create(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                    i += 2 + (int)BigEndian(data, i + 2, 2);
                }
            }
            return null;
        }

        private static uint BigEndian(byte[] data, int offset, int count)
        {
            uint value = 0;
            for (var i = 0; i < count; i++)
                value = value << 8 | data[offset + i];
            return value;
        }

        private class ShellProperty : IShellProperty
        {
            public ShellProperty(object value)
            {
                ValueAsObject = value;
            }

            public object ValueAsObject { get; }
        }
    }
}
