using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ObsaLix.WPF.Behaviors.DragDrop
{
    /// <summary>
    /// The insertion marker of a drop: a line on the leading or trailing edge of the item
    /// container under the pointer. A horizontal line runs along the top or bottom edge; otherwise
    /// the line runs down the left or right edge. It adds itself to the adorner layer; Destroy
    /// removes it.
    /// </summary>
    public class InsertAdorner : Adorner
    {
        private readonly AdornerLayer _adornerLayer;
        private readonly bool _isHorizontal;
        private bool _isInFirstHalf;

        public InsertAdorner(bool isInFirstHalf, bool isHorizontal, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            _isInFirstHalf = isInFirstHalf;
            _isHorizontal = isHorizontal;
            _adornerLayer = adornerLayer;
            IsHitTestVisible = false;
            _adornerLayer.Add(this);
        }

        public void UpdatePosition(bool isInFirstHalf)
        {
            _isInFirstHalf = isInFirstHalf;
            _adornerLayer.Update(AdornedElement);
        }

        public void Destroy()
        {
            _adornerLayer.Remove(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            if (_isHorizontal)
            {
                var y = _isInFirstHalf ? 0 : size.Height;
                drawingContext.DrawLine(pen, new Point(0, y), new Point(size.Width, y));
            }
            else
            {
                var x = _isInFirstHalf ? 0 : size.Width;
                drawingContext.DrawLine(pen, new Point(x, 0), new Point(x, size.Height));
            }
        }
    }
}
