/*
 * Computes how far an editor item must move to line up one of its edges with the nearest edge of
 * any other item. For each axis it builds NumberDistance candidates for every edge pairing and
 * takes the smallest using NumberDistance's ordering. It returns the signed deltas, plus the left
 * and top positions that result, in an EditorItemDistanceInfo. Video output connectors are also
 * compared using the alternate bounding box.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace ObsaLix.Core.Services
{
    public class SnapManagerService : ISnapManagerService
    {
        public EditorItemDistanceInfo GetSnapDelta(IEnumerable<ViewModels.EditorItem> items, ViewModels.EditorItem targetItem, bool withBezel)
        {
            // Reference comparison leaves out the moving item itself. With no other items, every
            // Min below returns null.
            var comparisonItems = items.Where(item => item != targetItem);
            // The base pass uses the box selected by !withBezel; the connector pass below uses the
            // opposite flag.
            var targetRect = targetItem.GetBoundingBox(!withBezel);

            // Each Min picks, across all other items, the pairing with the smallest absolute gap,
            // with ties going to the smaller Left. Coordinates are truncated to int first.
            var minLL = comparisonItems.Select(item => new NumberDistance((int)targetRect.Left, (int)item.GetBoundingBox(!withBezel).Left, item)).Min();
            var minLR = comparisonItems.Select(item => new NumberDistance((int)targetRect.Left, (int)item.GetBoundingBox(!withBezel).Right, item)).Min();
            var minRL = comparisonItems.Select(item => new NumberDistance((int)targetRect.Right, (int)item.GetBoundingBox(!withBezel).Left, item)).Min();
            var minRR = comparisonItems.Select(item => new NumberDistance((int)targetRect.Right, (int)item.GetBoundingBox(!withBezel).Right, item)).Min();

            var xDists = new List<NumberDistance>()
            {
                minLL, minLR, minRL, minRR
            };


            var minTT = comparisonItems.Select(item => new NumberDistance((int)targetRect.Top, (int)item.GetBoundingBox(!withBezel).Top, item)).Min();
            var minTB = comparisonItems.Select(item => new NumberDistance((int)targetRect.Top, (int)item.GetBoundingBox(!withBezel).Bottom, item)).Min();
            var minBB = comparisonItems.Select(item => new NumberDistance((int)targetRect.Bottom, (int)item.GetBoundingBox(!withBezel).Bottom, item)).Min();
            var minBT = comparisonItems.Select(item => new NumberDistance((int)targetRect.Bottom, (int)item.GetBoundingBox(!withBezel).Top, item)).Min();

            var yDists = new List<NumberDistance>()
            {
                minTT, minTB, minBB, minBT
            };


            // Video output connectors add eight more candidates measured on the other bounding-box
            // variant, so either box can produce the snap.
            if (targetItem.Item is Model.VideoOutputConnector)
            {
                var targetRectWB = targetItem.GetBoundingBox(withBezel);

                var minBezelTT = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Top, (int)item.GetBoundingBox(withBezel).Top, item)).Min();
                var minBezelTB = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Top, (int)item.GetBoundingBox(withBezel).Bottom, item)).Min();
                var minBezelBB = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Bottom, (int)item.GetBoundingBox(withBezel).Bottom, item)).Min();
                var minBezelBT = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Bottom, (int)item.GetBoundingBox(withBezel).Top, item)).Min();

                yDists.Add(minBezelTT);
                yDists.Add(minBezelTB);
                yDists.Add(minBezelBB);
                yDists.Add(minBezelBT);

                var minBezelLL = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Left, (int)item.GetBoundingBox(withBezel).Left, item)).Min();
                var minBezelLR = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Left, (int)item.GetBoundingBox(withBezel).Right, item)).Min();
                var minBezelRL = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Right, (int)item.GetBoundingBox(withBezel).Left, item)).Min();
                var minBezelRR = comparisonItems.Select(item => new NumberDistance((int)targetRectWB.Right, (int)item.GetBoundingBox(withBezel).Right, item)).Min();

                xDists.Add(minBezelLL);
                xDists.Add(minBezelLR);
                xDists.Add(minBezelRL);
                xDists.Add(minBezelRR);
            }


            // Min on a reference type skips nulls, so a list holding only nulls yields null.
            var xDist = xDists.Min();
            var yDist = yDists.Min();

            
            int yn = 0;
            int xn = 0;

            // Both are null only when there are no other items; in that case the deltas stay 0.
            if (xDist != null && yDist != null)
            {
                // Signed delta is the target edge minus the compared edge. For example, a target
                // left of 105 against another item's right of 100 gives 5.
                yn = (yDist.TargetEdge - yDist.CompEdge);
                xn = (xDist.TargetEdge - xDist.CompEdge);
            }

            var minn = new List<NumberDistance>()
            {
                minLL, minLR, minRL, minRR, minTT, minTB, minBB, minBT
            }.Min();

            // minn is null only when there are no other items. All four results are then 0, the
            // positions included.
            if (minn == null)
            {
                return new EditorItemDistanceInfo(0, 0, 0, 0);
            }

            // Subtracting the delta moves the item onto the matched edge. With Left 105 and xn 5,
            // NewLeft is 100, closing the 5-unit gap.
            var newLeft = GetLeftSnapEdgeValue(targetItem, minn.Item, xn);
            var newTop = GetTopSnapEdgeValue(targetItem, minn.Item, yn);


            return new EditorItemDistanceInfo(xn, yn, newLeft, newTop);
        }

        private int GetLeftSnapEdgeValue(ViewModels.EditorItem targetItem, ViewModels.EditorItem item, int distance)
        {
            return targetItem.Left - distance;
        }

        private int GetTopSnapEdgeValue(ViewModels.EditorItem targetItem, ViewModels.EditorItem item, int distance)
        {
            return targetItem.Top - distance;
        }
    }

    /// <summary>
    /// Pairs one edge of the target with another item's edge and orders the pairings by absolute
    /// gap.
    /// </summary>
    public class NumberDistance : IComparable<NumberDistance>
    {
        public NumberDistance(int target, int number, ViewModels.EditorItem item)
        {
            CompEdge = number;
            TargetEdge = target;
            Distance = Math.Abs(target - number);
            
            Item = item;
        }

        public ViewModels.EditorItem Item { get; private set; }

        public int Distance { get; private set; }

        public int CompEdge { get; private set; }

        public int TargetEdge { get; private set; }

        /// <summary>
        /// Orders by Distance and breaks ties by the compared item's Left, so the leftmost item
        /// wins. For example, two gaps of 3 at Lefts 40 and 10 choose the item at 10.
        /// </summary>
        public int CompareTo(NumberDistance other)
        {
            var r = Distance.CompareTo(other.Distance);

            if (r == 0)
            {
                r = Item.Left.CompareTo(other.Item.Left);
            }

            return r;
        }
    }

    /// <summary>
    /// Result of a snap query: the signed X and Y deltas, and the positions obtained by subtracting
    /// them from the item's Left and Top.
    /// </summary>
    public class EditorItemDistanceInfo
    {
        public EditorItemDistanceInfo(int xDelta, int yDelta, int newLeft, int newTop)
        {
            XDelta = xDelta;
            YDelta = yDelta;
            NewLeft = newLeft;
            NewTop = newTop;
        }

        public int XDelta { get; private set; }
        public int YDelta { get; private set; }
        public int NewLeft { get; private set; }
        public int NewTop { get; private set; }
    }
}
