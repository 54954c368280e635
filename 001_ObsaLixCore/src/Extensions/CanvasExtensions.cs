/*
 * Finds the smallest rectangle that holds every window of a canvas. It then pads that rectangle
 * evenly on both sides so its aspect ratio matches BoxWidth:BoxHeight and the content stays
 * centred.
 */
namespace ObsaLix.Core.Extensions
{
    using System.Linq;
    using Core.Model;

    public static class CanvasExtensions
    {
        public static PortableRect BoundingBox(this Canvas canvas, int BoxWidth, int BoxHeight)
        {
            // A null canvas, or one with no windows, yields a default PortableRect.
            if (canvas == null || canvas.WindowList.Count == 0)
            {
                return new PortableRect();
            }

            // Each window's extents are its centre plus or minus half its rotated size, where the
            // halves use integer division.
            int left = canvas.WindowList.Min(w => w.PhysicalCenterX - w.GetRotatedWidth() / 2);
            int top = canvas.WindowList.Min(w => w.PhysicalCenterY - w.GetRotatedHeight() / 2);
            int right = canvas.WindowList.Max(w => w.PhysicalCenterX + w.GetRotatedWidth() / 2);
            int bottom = canvas.WindowList.Max(w => w.PhysicalCenterY + w.GetRotatedHeight() / 2);

            var rect = new PortableRect(left,top,right-left,bottom-top);

            double ar = rect.Width / rect.Height;
            double targetAr = (double)BoxWidth / (double)BoxHeight;

            // Example: windows spanning 200x100 in a 100x100 box give ar 2 and targetAr 1, so the
            // height becomes 200 and Top moves up by 50.
            if (ar > targetAr)
            {
                // viewbox aspect ratio is wider than screen aspect ratio
                // increase height of viewbox
                double newheight = rect.Height * (ar / targetAr);
                double delta = (newheight - rect.Height) / 2;
                rect.Height = newheight;
                rect.Top -= delta;
            }
            else if (ar < targetAr)
            {
                // viewbox aspect ratio is taller than screen aspect ratio
                // increase width of viewbox
                double newWidth = rect.Width * (targetAr / ar);
                double delta = (newWidth - rect.Width) / 2;
                rect.Width = newWidth;
                rect.Left -= delta;
            }

            return rect;
        }
    }
}
