using System;
using System.Linq;

namespace ObsaLix.Core.Model
{
    // Summary:
    //     Represents an ordered pair of x coordinate and y with height and width.
    public struct PortableRect
    {
        // Summary:
        //     Represents a System.Windows.Rect structure that is the empty rectangle.
        public static readonly PortableRect Empty;

        private double _x;
        private double _y;
        private double _width;
        private double _height;

        // Summary:
        //     Initializes a new instance of a System.Windows.Rect structure. The rectangle
        //     has a specified System.Windows.Rect.X value, a specified System.Windows.Rect.Y
        //     value, a specified System.Windows.Rect.Width and a specified System.Windows.Rect.Height.
        //
        // Parameters:
        //   x:
        //     The x value of the rectangle's upper-left corner.
        //
        //   y:
        //     The y value of the rectangle's upper-left corner.
        //
        //   width:
        //     The width of the rectangle.
        //
        //   height:
        //     The height of the rectangle.
        public PortableRect(double x, double y, double width, double height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Edges are inclusive, so rectangles that only touch count as intersecting.
        /// </summary>
        public bool IntersectsWith(PortableRect rect)
        {
            return rect.Left <= Right && rect.Right >= Left && rect.Top <= Bottom && rect.Bottom >= Top;
        }

        /// <summary>
        /// Returns the overlap. Touching rectangles give a zero-width or zero-height result. When
        /// there is no overlap it returns Empty, which is all zeros and cannot be told apart from a
        /// real zero rectangle at the origin.
        /// </summary>
        public static PortableRect Intersect(PortableRect rectangle1, PortableRect rectangle2)
        {
            double newLeft = Math.Max(rectangle1.Left,
                                      rectangle2.Left);

            double newRight = Math.Min(rectangle1.Left +
                                       rectangle1.Width,
                                       rectangle2.Left +
                                       rectangle2.Width);

            double newTop = Math.Max(rectangle1.Top,
                                     rectangle2.Top);

            double newBottom = Math.Min(rectangle1.Top +
                                        rectangle1.Height,
                                        rectangle2.Top +
                                        rectangle2.Height);

            if ((newRight >= newLeft) && (newBottom >= newTop))
            {
                return new PortableRect(newLeft,
                                        newTop,
                                        newRight - newLeft,
                                        newBottom - newTop);
            }
            else
            {
                return PortableRect.Empty;
            }
        }

        // Summary:
        //     Compares the internal values of one System.Windows.Rect structure to the values
        //     of this System.Windows.Rect structure to determine whether they are equal.
        //
        // Parameters:
        //   rect:
        //     The rectangle to compare to the current rectangle.
        //
        // Returns:
        //     true if the System.Windows.Rect.X, System.Windows.Rect.Y, System.Windows.Rect.Width,
        //     and System.Windows.Rect.Height values of the rect parameter are the same as
        //     the values of this System.Windows.Rect structure; otherwise, false.
        public bool Equals(PortableRect rect)
        {
            // Exact floating-point comparison of all four values.
            return rect.Top == Top && rect.Left == Left && rect.Width == Width && rect.Height == Height;
        }


        // Summary:
        //     Gets or sets the x-axis of the location of the rectangle.
        //
        // Returns:
        //     The x-axis of the location of the rectangle. The default value is 0.
        public double Left { get { return _x; } set { _x = value; } }
        //
        // Returns:
        //     The x-axis value of the right side of the rectangle.
        public double Right { get { return _x + _width; } }

        // Summary:
        //     Gets or sets the y-axis value of the top side of the rectangle.
        //
        // Returns:
        //     The y-axis value of the top side of the rectangle. The default value is 0.
        public double Top { get { return _y; } set { _y = value; } }
        /// <summary>
        /// Right and Bottom are derived from position and size. They have no setters.
        /// </summary>
        public double Bottom { get { return _y + _height; } }
        

        // Summary:
        //     Gets or sets the width of the rectangle.
        //
        // Returns:
        //     The width of the rectangle, in device-independent units (1/96th inch per unit).
        //     The default value is 0.
        public double Width { get { return _width; } set { _width = value; } }
        

        // Summary:
        //     Gets or sets the height of the rectangle.
        //
        // Returns:
        //     The height of the rectangle, in device-independent units (1/96th inch per unit).
        //     The default value is 0.
        public double Height { get { return _height; } set { _height = value; } }
    }

}
