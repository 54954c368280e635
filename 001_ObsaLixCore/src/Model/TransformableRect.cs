/*
 * Describes a rectangle rotated about its centre. The constructor normalises the rotation,
 * computes an axis-aligned bounding box and derives the four rotated corners, all fixed after
 * construction.
 */
using System;

namespace ObsaLix.Core.Model
{
    public class TransformableRect
    {
        private PortableRect _boundingBox;
        private int _rotation;

        /// <summary>
        /// x and y are the unrotated top-left corner. Width, Height, CenterX, CenterY and Rotation
        /// are set before ComputeBoundingBox because it reads all of them.
        /// </summary>
        public TransformableRect(double x, double y, double width, double height, int rotation = 0)
        {
            Width = width;
            Height = height;
            CenterX = x + width / 2;
            CenterY = y + height / 2;
            Rotation = rotation;
            ComputeBoundingBox();

            var radians = Rotation * Math.PI / 180;

            // Each corner is computed negated and then flipped back with * -1. At rotation 0 with
            // x=0, y=0, width 4 and height 2, the centre is (2,1), TopLeft comes out (0,0) and
            // BottomRight (4,2).
            var TLX = CenterX * -1 + width / 2 * Math.Cos(radians) - height / 2 * Math.Sin(radians);
            var TLY = CenterY * -1 + height / 2 * Math.Cos(radians) + width / 2 * Math.Sin(radians);
            TopLeft = new PortablePoint(TLX * -1, TLY * -1);

            var BRX = CenterX * -1 - width / 2 * Math.Cos(radians) + height / 2 * Math.Sin(radians);
            var BRY = CenterY * -1 - height / 2 * Math.Cos(radians) - width / 2 * Math.Sin(radians);
            BottomRight = new PortablePoint(BRX * -1, BRY * -1);

            var TRX = CenterX * -1 - width / 2 * Math.Cos(radians) - height / 2 * Math.Sin(radians);
            var TRY = CenterY * -1 + height / 2 * Math.Cos(radians) - width / 2 * Math.Sin(radians);
            TopRight = new PortablePoint(TRX * -1, TRY * -1);

            var BLX = CenterX * -1 + width / 2 * Math.Cos(radians) + height / 2 * Math.Sin(radians);
            var BLY = CenterY * -1 - height / 2 * Math.Cos(radians) + width / 2 * Math.Sin(radians);
            BottomLeft = new PortablePoint(BLX * -1, BLY * -1);
        }

        public PortableRect BoundingBox
        {
            get
            {
                return _boundingBox;
            }
        }

        public PortablePoint TopLeft { get; private set; }
        public PortablePoint TopRight { get; private set; }
        public PortablePoint BottomRight { get; private set; }
        public PortablePoint BottomLeft { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public int Rotation
        {
            get
            {
                return _rotation;
            }
            private set
            {
                _rotation = NormalizeRotation(value);
            }
        }
        private int NormalizeRotation(int rotation)
        {
            // C# % keeps the sign of the dividend, so -90 gives -90 and the correction yields 270;
            // 450 gives 90.
            int remainder = rotation % 360;
            if (remainder < 0) remainder += 360;
            return remainder;
        }

        private void ComputeBoundingBox()
        {
            var radians = Rotation * Math.PI / 180;
            // Sizes the box that encloses the rotated rectangle and centres it on the same centre.
            // Width 4 and height 2 at 90 degrees give a 2 by 4 box at (1,-1).
            var width = Height * Math.Abs(Math.Sin(radians)) + Width * Math.Abs(Math.Cos(radians));
            var height = Height * Math.Abs(Math.Cos(radians)) + Width * Math.Abs(Math.Sin(radians));

            var x = CenterX - width / 2;
            var y = CenterY - height / 2;
            _boundingBox = new PortableRect(x, y, width, height);
        }
    }
}
