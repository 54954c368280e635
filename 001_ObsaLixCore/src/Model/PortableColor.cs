using System;
using System.Globalization;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Platform-neutral colour held as the device's RGB integer (0xRRGGBB), e.g. the window border
    /// colour BdrRGB. The arithmetic works per channel, so key frames can blend two colours.
    /// </summary>
    public class PortableColor
    {
        public PortableColor()
        {
        }

        public PortableColor(int rgb)
        {
            RGB = rgb;
        }

        public int RGB { get; set; }

        private int R => (RGB >> 16) & 0xFF;
        private int G => (RGB >> 8) & 0xFF;
        private int B => RGB & 0xFF;

        /// <summary>
        /// Reads the RGB integer the device and the configuration files write, e.g. "16711680" for red.
        /// </summary>
        public static PortableColor Parse(string value)
        {
            return new PortableColor(int.Parse(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Scales each channel and rounds; channels are kept within 0..255.
        /// </summary>
        public static PortableColor operator *(PortableColor color, double factor)
        {
            return FromChannels(color.R * factor, color.G * factor, color.B * factor);
        }

        public static PortableColor operator +(PortableColor a, PortableColor b)
        {
            return FromChannels(a.R + b.R, a.G + b.G, a.B + b.B);
        }

        private static PortableColor FromChannels(double r, double g, double b)
        {
            return new PortableColor((Channel(r) << 16) | (Channel(g) << 8) | Channel(b));
        }

        private static int Channel(double value)
        {
            return Math.Max(0, Math.Min(255, (int)Math.Round(value, MidpointRounding.AwayFromZero)));
        }

        // The model compares old and new values to track changes, so two colours with the same RGB are equal.
        public override bool Equals(object obj)
        {
            return obj is PortableColor other && other.RGB == RGB;
        }

        public override int GetHashCode()
        {
            return RGB;
        }

        // Written as the RGB integer, so a value passed on as text (a key frame's Value) parses back.
        public override string ToString()
        {
            return RGB.ToString(CultureInfo.InvariantCulture);
        }
    }
}
