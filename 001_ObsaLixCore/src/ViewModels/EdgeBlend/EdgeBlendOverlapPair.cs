using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using System;
using System.Linq;

namespace ObsaLix.Core.ViewModels.EdgeBlend
{
    /// <summary>
    /// Represents (and provides some automatic computations for) a pair of overlapping video outputs.<para />
    /// Primarily used for the Edge Blend Tool.
    /// </summary>
    public class EdgeBlendOverlapPair : MvxModel
    {
        /// <summary>
        /// Initialises a new instance of <see cref="EdgeBlendOverlapPair"/>.
        /// </summary>
        public EdgeBlendOverlapPair(EditorItem output1, EditorItem output2, PortableRect edgeBlendArea)
        {
            EdgeBlendArea = edgeBlendArea;
            Output1 = output1;
            Output2 = output2;
            // The ID is the default reference hash. It is not guaranteed to be unique across
            // instances.
            ObjectID = GetHashCode();
        }

        /// <summary>
        /// A unique identifier of this overlap pair, created through abuse of the <see cref="object.GetHashCode()"/> method.
        /// </summary>
        public int ObjectID { get; private set; }

        /// <summary>
        /// The bounding box of the intersection of the two <see cref="VideoOutputConnector"/>s in this Overlap Pair.
        /// </summary>
        public PortableRect EdgeBlendArea { get; set; }

        /// <summary>
        /// The first output of this Overlap Pair. "Output 1" is the output that is clipped on the opposing outputs.
        /// </summary>
        public EditorItem Output1 { get; set; }

        /// <summary>
        /// The second output of this Overlap Pair. "Output 2" is the output that clips Output 1.
        /// </summary>
        public EditorItem Output2 { get; set; }

        /// <summary>
        /// The side of Output 1 that is overlapped by Output 2.
        /// </summary>
        public EdgeBlendPairOverlapSide Output1OverlapSide => GetEdgeBlendPairOverlapSides(Output1.Item as VideoOutputConnector, Output2.Item as VideoOutputConnector);

        /// <summary>
        /// The side of Output 2 that is overlapped by Output 1.
        /// </summary>
        public EdgeBlendPairOverlapSide Output2OverlapSide => GetEdgeBlendPairOverlapSides(Output2.Item as VideoOutputConnector, Output1.Item as VideoOutputConnector);
        
        /// <summary>
        /// The bounding box of Output 1.
        /// </summary>
        public PortableRect Output1BoundingBox { get { var vo1 = (Output1.Item as VideoOutputConnector); return new TransformableRect(vo1.LayoutXCentre - vo1.WidthInLayout / 2, vo1.LayoutYCentre - vo1.HeightInLayout / 2, vo1.WidthInLayout, vo1.HeightInLayout, vo1.RotateOutDeg).BoundingBox; } }

        /// <summary>
        /// The bounding box of Output 2.
        /// </summary>
        public PortableRect Output2BoundingBox { get { var vo2 = (Output2.Item as VideoOutputConnector); return new TransformableRect(vo2.LayoutXCentre - vo2.WidthInLayout / 2, vo2.LayoutYCentre - vo2.HeightInLayout / 2, vo2.WidthInLayout, vo2.HeightInLayout, vo2.RotateOutDeg).BoundingBox; } }

        /// <summary>
        /// The X-coordinate of the left edge of this <see cref="EdgeBlendOverlapPair"/>'s Overlap Area.
        /// </summary>
        public double XOverlapLeft => Math.Max(Output1BoundingBox.Left, Output2BoundingBox.Left);

        /// <summary>
        /// The horizontal width of this <see cref="EdgeBlendOverlapPair"/>'s Overlap Area.
        /// </summary>
        public double XOverlap => Math.Min(Output1BoundingBox.Right, Output2BoundingBox.Right) - XOverlapLeft;

        /// <summary>
        /// The Y-coordinate of the top edge of this <see cref="EdgeBlendOverlapPair"/>'s Overlap Area.
        /// </summary>
        public double YOverlapTop => Math.Max(Output1BoundingBox.Top, Output2BoundingBox.Top);

        /// <summary>
        /// The vertical height of this <see cref="EdgeBlendOverlapPair"/>'s Overlap Area.
        /// </summary>
        public double YOverlap => Math.Min(Output1BoundingBox.Bottom, Output2BoundingBox.Bottom) - YOverlapTop;

        /// <summary>
        /// Determines whether or not edge blending should be applied to the associated outputs.
        /// </summary>
        public bool IsEdgeBlendEnabled
        {
            get
            {
                var output1 = Output1.Item as VideoOutputConnector;
                var output2 = Output2.Item as VideoOutputConnector;

                // If either output has blending switched off, the pair is never blended, whatever
                // the geometry.
                if (output1.EdgeBlend_Mode == EdgeBlend_Mode.Off || output2.EdgeBlend_Mode == EdgeBlend_Mode.Off)
                    return false;

                // An output with no layout has no meaningful position, so the geometry below is
                // not evaluated for it.
                if (output1.Layout == Layout.NoLayout || output2.Layout == Layout.NoLayout)
                    return false;

                // The overlap sides are checked against the rotated output's axis-aligned bounding
                // box, not against its unrotated rectangle.
                var vo1 = (Output1.Item as VideoOutputConnector);
                var output1BoundingBox = new TransformableRect(vo1.LayoutXCentre - vo1.WidthInLayout / 2, vo1.LayoutYCentre - vo1.HeightInLayout / 2, vo1.WidthInLayout, vo1.HeightInLayout, vo1.RotateOutDeg);
                var xOverlapLeft = XOverlapLeft;
                var xOverlap = XOverlap;
                var yOverlapTop = YOverlapTop;
                var yOverlap = YOverlap;
                // The smaller of the two overlap extents decides the axis the outputs meet on. For
                // example, with a 1920x1080 output overlapped 200 wide and 1080 high, the overlap
                // is horizontal. If the extents are equal, the X branch wins.
                if (xOverlap == Math.Min(xOverlap, yOverlap))
                {
                    // A negative extent means the bounding boxes do not intersect on this axis, so
                    // there is nothing to blend.
                    if (xOverlap < 0)
                        return false;
                    else if (xOverlapLeft == output1BoundingBox.BoundingBox.Left)
                        return output1.LeftOverlap > 0 && output2.RightOverlap > 0;
                    else
                        return output1.RightOverlap > 0 && output2.LeftOverlap > 0;
                }
                else if (yOverlap == Math.Min(xOverlap, yOverlap))
                {
                    // Reached only when the Y extent is strictly smaller than the X extent. A
                    // negative value again means the boxes do not intersect.
                    if (yOverlap < 0)
                        return false;
                    else if (yOverlapTop == output1BoundingBox.BoundingBox.Top)
                        return output1.TopOverlap > 0 && output2.BottomOverlap > 0;
                    else
                        return output1.BottomOverlap > 0 && output2.TopOverlap > 0;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Compares the overlap scores of the specified video outputs.
        /// </summary>
        public bool HasOverlapChanged
        {
            get
            {
                var output1 = Output1.Item as VideoOutputConnector;
                var output2 = Output2.Item as VideoOutputConnector;

                // An output without a layout is always treated as changed, so callers will
                // recompute it.
                if (output1.Layout == Layout.NoLayout || output2.Layout == Layout.NoLayout)
                    return true;

                // This is true only when both outputs' stored overlap scores differ from the
                // current geometry. If just one output still matches, the pair is reported as
                // unchanged.
                return !TestOverlapIsSame(output1, Output1OverlapSide) && !TestOverlapIsSame(output2, Output2OverlapSide);
            }
        }

        
        /// <summary>
        /// Tests if the overlap score of this output is the same amount as that stored in the output.<para />
        /// If they differ, it indicates that the input to this method is in the process of being manipulated.
        /// </summary>
        private bool TestOverlapIsSame(VideoOutputConnector output, EdgeBlendPairOverlapSide side)
        {
            bool areSame = false;

            switch (side)
            {
                case EdgeBlendPairOverlapSide.Left:
                    // The stored score is an integer, so the extent is truncated before comparing.
                    // For example, 199.8 compares as 199.
                    areSame = output.LeftOverlap == (int)XOverlap;
                    break;
                case EdgeBlendPairOverlapSide.Top:
                    areSame = output.TopOverlap == (int)YOverlap;
                    break;
                case EdgeBlendPairOverlapSide.Right:
                    areSame = output.RightOverlap == (int)XOverlap;
                    break;
                case EdgeBlendPairOverlapSide.Bottom:
                    areSame = output.BottomOverlap == (int)YOverlap;
                    break;
            }

            // For the None side, this stays false, so that output counts as differing.
            return areSame;
        }

        /// <summary>
        /// Figures out where one video output is overlapping another.
        /// </summary>
        /// <param name="output1">First output of the pair.</param>
        /// <param name="output2">Second output of the pair.</param>
        private EdgeBlendPairOverlapSide GetEdgeBlendPairOverlapSides(VideoOutputConnector output1, VideoOutputConnector output2)
        {
            var output2BoundingBox = new TransformableRect(output2.LayoutXCentre - output2.WidthInLayout / 2, output2.LayoutYCentre - output2.HeightInLayout / 2, output2.WidthInLayout, output2.HeightInLayout, output2.RotateOutDeg);
            var output1BoundingBox = new TransformableRect(output1.LayoutXCentre - output1.WidthInLayout / 2, output1.LayoutYCentre - output1.HeightInLayout / 2, output1.WidthInLayout, output1.HeightInLayout, output1.RotateOutDeg);
            var outputBoundingBox1 = output1BoundingBox.BoundingBox;
            var outputBoundingBox2 = output2BoundingBox.BoundingBox;
            double xOverlapLeft = Math.Max(outputBoundingBox1.Left, outputBoundingBox2.Left);
            double xOverlap = Math.Min(outputBoundingBox1.Right, outputBoundingBox2.Right) - xOverlapLeft;
            double yOverlapTop = Math.Max(outputBoundingBox1.Top, outputBoundingBox2.Top);
            double yOverlap = Math.Min(outputBoundingBox1.Bottom, outputBoundingBox2.Bottom) - yOverlapTop;
            // This uses the same axis rule as IsEdgeBlendEnabled, with ties going to X. The result
            // is a side of output1. If output1's left edge starts the overlap, output2 covers its
            // left side.
            if (xOverlap == Math.Min(xOverlap, yOverlap))
            {
                if (xOverlapLeft == output1BoundingBox.BoundingBox.Left)
                    return EdgeBlendPairOverlapSide.Left;
                else
                    return EdgeBlendPairOverlapSide.Right;
            }
            else if (yOverlap == Math.Min(xOverlap, yOverlap))
            {
                if (yOverlapTop == output1BoundingBox.BoundingBox.Top)
                    return EdgeBlendPairOverlapSide.Top;
                else
                    return EdgeBlendPairOverlapSide.Bottom;
            }
            else
                return EdgeBlendPairOverlapSide.None;
        }
    }
}
