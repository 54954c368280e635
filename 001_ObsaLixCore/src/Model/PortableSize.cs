/*
 * Represents a width and height pair that compares by value, and also serves as an
 * EqualityComparer for itself. The static-style comparer methods and the instance overrides use
 * the same rule: exact equality of both doubles.
 */
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{
    public class PortableSize : EqualityComparer<PortableSize>
    {
        public PortableSize(double width, double height)
        {
            this.Height = height;
            this.Width = width;
        }

        public double Height { get; set; }

        public double Width { get; set; }

        /// <summary>
        /// Compares doubles exactly, so 1.0 and 0.9999999 count as different sizes.
        /// </summary>
        public override bool Equals(PortableSize x, PortableSize y)
        {
            return x.Width == y.Width && x.Height == y.Height;
        }

        public override int GetHashCode(PortableSize obj)
        {
            // XOR of the two hashes makes swapped sizes such as (1, 2) and (2, 1) hash the same;
            // Equals still tells them apart.
            return obj.Width.GetHashCode() ^ obj.Height.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // The is-check also rejects null, so the extra null test changes nothing.
            if (obj != null && obj is PortableSize)
            {
                var point = ((PortableSize)obj);

                return point.Width == this.Width && point.Height == this.Height;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return this.Width.GetHashCode() ^ this.Height.GetHashCode();
        }
    }
}
