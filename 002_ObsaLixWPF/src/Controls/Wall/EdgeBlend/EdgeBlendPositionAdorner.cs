using ObsaLix.WPF.Helpers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using ObsaLix.WPF.Converters;
using System.Windows.Data;

namespace ObsaLix.WPF.Controls.Wall.EdgeBlend
{
    /// <summary>
    /// Hosts an EdgeBlendPositionControl over an adorned element, with the element's DataContext.
    /// Its layout transform scales with the enclosing CanvasControl's video wall zoom and rotates
    /// by the control's own Rotation value passed through InvertNumberConverter. The adorner draws
    /// nothing itself; the control is exposed as its one visual child.
    /// </summary>
    public class EdgeBlendPositionAdorner : Adorner
    {
        EdgeBlendPositionControl _control;
        private VisualCollection _visualChildren;

        public EdgeBlendPositionAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);

            _control = new EdgeBlendPositionControl
            {
                DataContext = (adornedElement as FrameworkElement).DataContext
            };

            _visualChildren.Add(_control);

            SetBindingForChildren();
        }

        private void SetBindingForChildren()
        {
            var cCanvas = UIHelper.FindVisualParent<CanvasControl>(this.AdornedElement);

            var zoomConverter = new ZoomableTextSizeConverter();

            var zoomBinding = new Binding("DataContext.CurrentVideoWall.Zoom");
            zoomBinding.Converter = zoomConverter;
            zoomBinding.ConverterParameter = 16;
            zoomBinding.Source = cCanvas;

            var scaleTransform = new ScaleTransform();
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, zoomBinding);
            BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, zoomBinding);

            var converter = new InvertNumberConverter();

            var binding = new Binding("DataContext.Rotation");
            binding.Converter = converter;
            // Rotation is read from the control's DataContext, which is the adorned element's
            // DataContext set in the constructor.
            binding.Source = _control;

            var rotateTransform = new RotateTransform();

            BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, binding);

            // Scale is applied before rotation, in the order the transforms are added to the
            // group.
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(rotateTransform);

            _control.LayoutTransform = transformGroup;
            _control.RenderTransformOrigin = new Point(0.5, 0.5);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The control is arranged at the adorner's desired size from its top-left corner, and
            // finalSize is returned unchanged.
            _control.Arrange(new Rect(0, 0, this.DesiredSize.Width, this.DesiredSize.Height));
            return finalSize;
        }

        /// <summary>
        /// Reporting the collection here lets WPF render and hit-test the hosted control.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }
    }
}
