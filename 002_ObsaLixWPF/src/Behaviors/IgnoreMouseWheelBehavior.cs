using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{

    /// <summary>
    /// Used in slider controls so they don't adjust value on mouse wheel events.
    /// See http://stackoverflow.com/a/16923929/3573988.
    /// </summary>
    public sealed class IgnoreMouseWheelBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
            base.OnDetaching();
        }

        /// <summary>
        /// Creates a new mouse wheel event and raises it to the next parent container.
        /// </summary>
        void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handling the preview keeps the element, such as a slider, from changing its value on
            // the wheel.
            e.Handled = true;
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            { RoutedEvent = UIElement.MouseWheelEvent };
            // The bubbling copy starts at the element itself and travels to its ancestors, so
            // containers such as a ScrollViewer still receive the wheel.
            AssociatedObject.RaiseEvent(eventArg);
        }
    }
}
