/*
 * Draws a drag preview as an adorner whose single visual child is a ContentPresenter. Measure and
 * arrange size the adorner to the templated content, not to the adorned element. UpdatePosition
 * stores an offset and asks the layer to update, and the layer then reapplies GetDesiredTransform,
 * which appends that offset as a translation after the base transform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ObsaLix.WPF.Behaviors.DragDrop
{
    /// <summary>
    /// Shows the dragged item through a DataTemplate, half transparent, at the pointer position.
    /// It adds itself to the adorner layer; Destroy removes it.
    /// </summary>
    public class DragAdorner : Adorner
    {
        private readonly ContentPresenter _presenter;
        private readonly AdornerLayer _adornerLayer;
        private double _left;
        private double _top;

        public DragAdorner(object data, DataTemplate dataTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            _adornerLayer = adornerLayer;
            _presenter = new ContentPresenter { Content = data, ContentTemplate = dataTemplate, Opacity = 0.7 };
            // The preview sits under the pointer, so without this it would take the hit tests
            // meant for the elements beneath it.
            IsHitTestVisible = false;
            _adornerLayer.Add(this);
        }

        public void UpdatePosition(double left, double top)
        {
            _left = left;
            _top = top;
            _adornerLayer.Update(AdornedElement);
        }

        public void Destroy()
        {
            _adornerLayer.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _presenter.Measure(constraint);
            return _presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// The presenter is the only child, so any index returns it.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _presenter;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // Example: after UpdatePosition(40, 25), the preview is drawn 40 right and 25 down
            // from where the base transform alone would put it.
            result.Children.Add(new TranslateTransform(_left, _top));
            return result;
        }
    }
}
