/*
 * Runs an endless two-second animation that moves Rectangle's Canvas.Left from -200 to the width
 * of the Canvas element while IsBusy is true. The storyboard and its single animation are built
 * once in the constructor. IsBusy starts and stops the run, and each render-size change refreshes
 * the end point and restarts a running animation.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace ObsaLix.WPF.Controls
{
    /// <summary>
    /// Interaction logic for ProgressIndicator.xaml
    /// </summary>
    public partial class ProgressIndicator
    {
        private Storyboard storyboard = new Storyboard();
        private DoubleAnimation animation = new DoubleAnimation();

        #region Construction and Initialization

        public ProgressIndicator()
        {
            InitializeComponent();

            storyboard.RepeatBehavior = RepeatBehavior.Forever;
            animation.Duration = new Duration(System.TimeSpan.FromMilliseconds(2000));
            animation.From = -200;
            // Before the first layout ActualWidth is 0, so this end point holds only until
            // OnRenderSizeChanged replaces it.
            animation.To = Canvas.ActualWidth;
            Storyboard.SetTarget(animation, Rectangle);
            Storyboard.SetTargetProperty(animation, new PropertyPathConverter().ConvertFromString("(Canvas.Left)") as PropertyPath);
            storyboard.Children.Add(animation);
        }

        #endregion

        #region Properties

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof (bool), typeof (ProgressIndicator), new PropertyMetadata(false, OnIsBusyChanged));

        private static void OnIsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ProgressIndicator;
            if (control != null)
            {
                if ((bool) e.NewValue)
                {
                    // Stop ends the run and returns Canvas.Left to its unanimated value rather
                    // than holding the last frame.
                    control.storyboard.Begin();
                }
                else
                {
                    control.storyboard.Stop();
                }
            }
        }

        #endregion

        #region Method Overrides

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // The storyboard is restarted after this so a running animation uses the new width,
            // beginning again from -200.
            animation.To = Canvas.ActualWidth;

            if(IsBusy)
            {
                storyboard.Stop();
                storyboard.Begin();
            }
        }

        #endregion
    }
}
