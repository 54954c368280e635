namespace ObsaLix.Core.Model
{
    // Summary:
    //     Describes the width of a border. The four System.Windows.Thickness values represent
    //     the width measured for the left, top, right, and bottom side, respectively.
    public struct PortableThickness
    {
        // Summary:
        //     Gets or sets the width of the bottom of another object's border.
        //
        // Returns:
        //     The width of the bottom of another object's outer border, as a measure of device-independent
        //     pixels (1/96 inch). The default is 0.
        public double Bottom;
        //
        // Returns:
        //     The width of the left side of another object's border, as a measure of device-independent
        //     pixels (1/96 inch). The default is 0.
        public double Left;
        //
        // Returns:
        //     The width of the right side of another object's outer border, as a measure
        //     of device-independent pixels (1/96 inch). The default is 0.
        public double Right;
        //
        // Returns:
        //     The width of the top of another object's outer border, as a measure of device-independent
        //     pixels (1/96 inch). The default is 0.
        public double Top;

        // Summary:
        //     Initializes a new instance of the System.Windows.Thickness structure and specifies
        //     the same width for all sides of the border.
        //
        // Parameters:
        //   uniformLength:
        //     The measure, in pixels, for the width of the border for all four sides.
        public PortableThickness(double uniformLength)
        {
            Left = Top = Right = Bottom = uniformLength;
        }
        //
        // Summary:
        //     Initializes a new instance of the System.Windows.Thickness structure and specifies
        //     the width for the left, top, right, and bottom of the border.
        //
        // Parameters:
        //   left:
        //     The measure, in pixels, for the width of the border on the left.
        //
        //   top:
        //     The measure, in pixels, for the width of the border on the top.
        //
        //   right:
        //     The measure, in pixels, for the width of the border on the right.
        //
        //   bottom:
        //     The measure, in pixels, for the width of the border on the bottom.
        public PortableThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

    }
}
