/*
 * Animates an element's layout scale to the value of Scale: each change builds a new 500 ms
 * ease-out storyboard that takes ScaleX and ScaleY from the current ScaleX to the new value.
 * Animate does nothing unless LayoutTransform is a ScaleTransform. If the element sits inside a
 * WallEditorScrollViewer whose IsMouseWheelZoom is set, the same storyboard also animates the
 * viewer's offsets so the content point under the mouse stays under it. IsAnimating is true from
 * Begin until Completed, which also raises AnimationCompleted; the Storyboard setter moves the
 * Completed handler so only the latest storyboard reports.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ObsaLix.WPF.Controls;
using ObsaLix.WPF.Helpers;
using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{
    public class SmoothScaleBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Raised with null event args after the current storyboard completes, once IsAnimating is
        /// false.
        /// </summary>
        public event EventHandler AnimationCompleted;

        /// <summary>
        /// Default 1.0; WPF calls the callback only when the value actually changes, so setting the
        /// same scale starts no animation.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register("Scale", typeof(double), typeof(SmoothScaleBehavior), new PropertyMetadata(1.0, OnZoomChanged));

        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var zoomSlider = d as SmoothScaleBehavior;
            if (zoomSlider != null)
            {
                zoomSlider.Animate((double)e.NewValue);
            }
        }

        private Storyboard _storyboard;

        /// <summary>
        /// Two-way by default, so a bound view-model value follows the animation's start and end.
        /// </summary>
        public static readonly DependencyProperty IsAnimatingProperty = DependencyProperty.Register(
            "IsAnimating", typeof(bool), typeof(SmoothScaleBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
		}

		public bool IsAnimating
		{
			get { return (bool)GetValue(IsAnimatingProperty); }
			set { SetValue(IsAnimatingProperty, value); }
		}

        public Storyboard Storyboard
        {
            get { return _storyboard; }
            // The handler moves from the old storyboard to the new one, so a replaced storyboard
            // cannot report completion.
            set
            {
                if (_storyboard != null)
                {
                    _storyboard.Completed -= storyboard_Completed;
                }
                _storyboard = value;
                if (_storyboard != null)
                {
                    _storyboard.Completed += storyboard_Completed;
                }
            }
        }

        private void storyboard_Completed(object sender, EventArgs e)
        {
            // Cleared before the event is raised, so handlers already see the animation as ended.
            IsAnimating = false;

            AnimationCompleted?.Invoke(this, null);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Assigns a ScaleTransform at 1 only when the property reads null; any other transform
            // is left in place and will not be animated.
            if (AssociatedObject.LayoutTransform == null)
            {
                AssociatedObject.LayoutTransform = new ScaleTransform(1, 1);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            Storyboard = null;
        }

        private void Animate(double zoom)
        {
            // NaN leaves the scale unchanged and IsAnimating untouched.
            if (Double.IsNaN(zoom))
            {
                return;
            }

            var st = AssociatedObject.LayoutTransform as ScaleTransform;
            if (st != null)
            {
                Storyboard = new Storyboard();
                // Both axes start from ScaleX, so if ScaleY differed, Y starts at the ScaleX
                // value.
                var startingZoom = st.ScaleX;

                Duration duration = new Duration(TimeSpan.FromMilliseconds(500));
                CubicEase easingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };

                //ANIMATE ZOOM - X AXIX
                DoubleAnimation animation = new DoubleAnimation();
                animation.EasingFunction = easingFunction;
                animation.Duration = duration;
                animation.From = startingZoom;
                animation.To = zoom;

                // The path goes through LayoutTransform to ScaleX on the element itself.
                Storyboard.SetTarget(animation, AssociatedObject);
                Storyboard.SetTargetProperty(animation, new PropertyPath("(FrameworkElement.LayoutTransform).(ScaleTransform.ScaleX)"));

                //ANIMATE ZOOM - Y AXIX
                DoubleAnimation animation2 = new DoubleAnimation();
                animation2.EasingFunction = easingFunction;
                animation2.Duration = duration;
                animation2.From = startingZoom;
                animation2.To = zoom;

                Storyboard.SetTarget(animation2, AssociatedObject);
                Storyboard.SetTargetProperty(animation2, new PropertyPath("(FrameworkElement.LayoutTransform).(ScaleTransform.ScaleY)"));

                //ADD THE ANIMATIONS
                Storyboard.Children.Add(animation);
                Storyboard.Children.Add(animation2);

                //IF ZOOM OPERATION CALL THROUGH MOUSE WHEEL, ANIMATE HORIZONTAL AND VERTICAL OFFSET
                var surface = UIHelper.FindVisualParent<WallEditorScrollViewer>(AssociatedObject);
                // Offsets are animated only for wheel zoom; other zooms leave scrolling where it
                // is.
                if (surface != null && surface.IsMouseWheelZoom)
                {
                    Point relativeMouse = Mouse.GetPosition(AssociatedObject);

                    // The mouse point is in the element's own coordinates, so it moves by its
                    // coordinate times the change in scale; mouse at (100,50), scale 1 to 2 gives
                    // shifts of 100 and 50.
                    double horPanDif = relativeMouse.X * zoom - relativeMouse.X * (((AssociatedObject as Canvas).LayoutTransform as ScaleTransform).ScaleX);
                    double verPanDif = relativeMouse.Y * zoom - relativeMouse.Y * (((AssociatedObject as Canvas).LayoutTransform as ScaleTransform).ScaleY);

                    //ANIMATE HORIZONTAL OFFSET
                    DoubleAnimation dblAnimationHorOffset = new DoubleAnimation();
                    dblAnimationHorOffset.EasingFunction = easingFunction;
                    dblAnimationHorOffset.Duration = duration;
                    dblAnimationHorOffset.From = surface.HorizontalOffset;
                    dblAnimationHorOffset.To = surface.HorizontalOffset + horPanDif;

                    Storyboard.SetTarget(dblAnimationHorOffset, surface);
                    // Targets the viewer's CurrentHorizontalOffset dependency property, because
                    // ScrollViewer's HorizontalOffset is read-only and cannot be animated.
                    Storyboard.SetTargetProperty(dblAnimationHorOffset, new PropertyPath(WallEditorScrollViewer.CurrentHorizontalOffsetProperty));

                    //ANIMATE VERTICAL OFFSET
                    DoubleAnimation dblAnimationVerOffset = new DoubleAnimation();
                    dblAnimationVerOffset.EasingFunction = easingFunction;
                    dblAnimationVerOffset.Duration = duration;
                    dblAnimationVerOffset.From = surface.VerticalOffset;
                    dblAnimationVerOffset.To = surface.VerticalOffset + verPanDif;

                    Storyboard.SetTarget(dblAnimationVerOffset, surface);
                    Storyboard.SetTargetProperty(dblAnimationVerOffset, new PropertyPath(WallEditorScrollViewer.CurrentVerticalOffsetProperty));

                    //ADD THE ANIMATIONS
                    Storyboard.Children.Add(dblAnimationHorOffset);
                    Storyboard.Children.Add(dblAnimationVerOffset);
                }

                // Set before Begin; storyboard_Completed clears it.
                IsAnimating = true;
                Storyboard.Begin();
            }
        }
    }
}
