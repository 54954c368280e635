/*
 * Minimal two-dimensional point and vector types, where subtracting two points yields the vector
 * between them.
 */
namespace ObsaLix.Core.Model
{
    public class PortablePoint
    {
        public PortablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// point1 - point2 runs from point2 to point1: (5,3) - (2,1) gives (3,2).
        /// </summary>
        public static PortableVector operator -(PortablePoint point1, PortablePoint point2)
        {
            return new PortableVector(point1.X - point2.X, point1.Y - point2.Y);
        }
    }

    public class PortableVector
    {
        public PortableVector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
