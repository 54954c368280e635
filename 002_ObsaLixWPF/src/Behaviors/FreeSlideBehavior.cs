using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{
    /// <summary>
    /// Improves the slider control, so it can do more than
    /// just clicking exactly on the slider thumb.  It will work in any theme that supports the Track and Thumb parts.
    /// See http://stackoverflow.com/a/10834689.
    /// </summary>
    public sealed class FreeSlideBehavior : Behavior<Slider>
    {
        private Thumb _thumb;
        /// <summary>
        /// Looked up lazily and then cached, so the slider's template must already be applied and
        /// must contain a PART_Track when the first mouse move arrives.
        /// </summary>
        private Thumb Thumb
        {
            get
            {
                return _thumb ??
                       (_thumb =
                        ((Track) this.AssociatedObject.Template.FindName("PART_Track", this.AssociatedObject)).Thumb);
            }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.MouseMove += this.OnMouseMove;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseMove -= this.OnMouseMove;
        }

        private void OnMouseMove(object sender, MouseEventArgs args)
        {
            // A captured mouse means another element already owns a drag, and starting a second
            // one here would compete with it.
            if (args.MouseDevice.Captured != null)
                return;

            if (args.LeftButton != MouseButtonState.Pressed)
                return;

            if (Thumb.IsDragging)
                return;

            if (!Thumb.IsMouseOver)
            {
                return;
            }

            this.AssociatedObject.Focus();
            // A synthetic left-button-down on the thumb starts the thumb's own drag. A press that
            // began off the thumb therefore becomes a drag as soon as the pointer passes over the
            // thumb.
            Thumb.RaiseEvent(new MouseButtonEventArgs(args.MouseDevice, args.Timestamp, MouseButton.Left)
            {
                RoutedEvent = UIElement.MouseLeftButtonDownEvent
            });
        }
    }
}
