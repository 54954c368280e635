using ObsaLix.WPF.Helpers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using ObsaLix.WPF.Converters;
using System.Windows.Data;

namespace ObsaLix.WPF.Controls.Wall.EdgeBlend
{
    /// <summary>
    /// Hosts an EdgeBlendSetupControl over an adorned element, sharing its DataContext, and draws a
    /// thin dark grey frame just outside it. When the element sits inside a CanvasControl, the
    /// hosted control's layout scale follows the canvas's video wall zoom through
    /// ZoomableTextSizeConverter, and the frame's pen thickness is multiplied by the same scale.
    /// The control is kept in a VisualCollection and exposed through VisualChildrenCount and
    /// GetVisualChild, which WPF uses to render and hit-test adorner children.
    /// </summary>
    public class EdgeBlendAreaAdorner : Adorner
    {
        EdgeBlendSetupControl _control;
        private VisualCollection _visualChildren;
        
        /// <summary>
        /// Starts as a plain ScaleTransform, so OnRender has ScaleX 1 when no CanvasControl is
        /// found.
        /// </summary>
        private ScaleTransform _st = new ScaleTransform();

        public EdgeBlendAreaAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);

            _control = new EdgeBlendSetupControl
            {
                DataContext = (adornedElement as FrameworkElement).DataContext
            };

            _visualChildren.Add(_control);

            SetScaleTransformAllChildren();
        }

        private void SetScaleTransformAllChildren()
        {
            var cCanvas = UIHelper.FindVisualParent<CanvasControl>(this.AdornedElement);

            if (cCanvas != null)
            {
                var converter = new ZoomableTextSizeConverter();

                var binding = new Binding("DataContext.CurrentVideoWall.Zoom");
                binding.Converter = converter;
                binding.ConverterParameter = 16;
                // The binding is rooted at the canvas, so the path reads the canvas's DataContext
                // rather than the adorner's.
                binding.Source = cCanvas;

                _st = new ScaleTransform();
                BindingOperations.SetBinding(_st, ScaleTransform.ScaleXProperty, binding);
                BindingOperations.SetBinding(_st, ScaleTransform.ScaleYProperty, binding);
                var transformGroup = new TransformGroup();
                transformGroup.Children.Add(_st);

                _control.LayoutTransform = transformGroup;
                _control.RenderTransformOrigin = new Point(0.5, 0.5);
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The hosted control is laid out at the adorner's own desired size, starting at its
            // top-left corner.
            _control.Arrange(new Rect(0, 0, this.DesiredSize.Width, this.DesiredSize.Height));
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect adornerRect = new Rect(AdornedElement.DesiredSize);

            Pen pen = new Pen();
            pen.Brush = new SolidColorBrush(Colors.DarkGray);
            pen.Thickness = 1 * _st.ScaleX;
            pen.DashStyle = DashStyles.Solid;

            // The frame grows by 1 on every side: a 200x100 element gives a 202x102 rectangle
            // starting at (-1, -1).
            drawingContext.DrawRectangle(null, pen,
                new Rect(
                    x: adornerRect.TopLeft.X - 1,
                    y: adornerRect.TopLeft.Y - 1,
                    width: adornerRect.Size.Width + 2,
                    height: adornerRect.Size.Height + 2
                    )
                );
        }

        protected override int VisualChildrenCount
        {
            get{ return _visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }
    }
}
