using ObsaLix.WPF.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    /// <summary>
    /// Lays children in one row spaced Step apart and centred on x 0, each centred vertically at y
    /// 20, and measures each child at its full natural size.
    /// </summary>
    public class RegionPanel : Panel
    {
        public double Step => 160;

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in Children)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children.Count == 0) return finalSize;
            // The first centre sits half a row left of 0: with three children, -240 + 80 = -160,
            // giving centres at -160, 0 and 160.
            double left = (-Step * InternalChildren.Count / 2) + (Step / 2);
            foreach (UIElement child in InternalChildren) {
                child.Arrange(new Rect(new Point(left - (child.DesiredSize.Width / 2), -(Step / 2) - (child.DesiredSize.Height / 2) + 100), child.DesiredSize));
                left += Step;
            }

            return finalSize;
        }
    }

}
