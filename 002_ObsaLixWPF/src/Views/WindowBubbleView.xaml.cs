/*
 * User control for a window bubble whose look is driven by visual states. IsHighlighted,
 * IsExpanded and IsActive each choose one of two states in GotoState. GotoState runs whenever any
 * of them changes and when the template is applied. A new VideoSource makes the matching numbered
 * button play its blink animation. While the bubble is expanded, GotoState also raises the ZIndex
 * of the ListBoxItem that contains it.
 */
using ObsaLix.Core.Model;
using ObsaLix.WPF.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace ObsaLix.WPF.Views
{
    public partial class WindowBubbleView : UserControl
    {
        /// <summary>
        /// Registered with the Window model type; the changed callback reads NewValue as a Window.
        /// </summary>
        public ObsaLix.Core.Model.Window VideoSource
        {
            get => (ObsaLix.Core.Model.Window)GetValue(VideoSourceProperty);
            set => SetValue(VideoSourceProperty, value);
        }

        public static readonly DependencyProperty VideoSourceProperty =
            DependencyProperty.Register(nameof(VideoSource), typeof(ObsaLix.Core.Model.Window), typeof(WindowBubbleView),
                new PropertyMetadata(null, VideoSourceChanged));

        private static void VideoSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WindowBubbleView).VideoSourceChanged(e.NewValue as ObsaLix.Core.Model.Window);
        }
        /// <summary>
        /// Changes that arrive before the control has loaded are ignored. Otherwise the button is
        /// found by name from the window number: Number 3 looks up Button3. The BlinkStoryboard
        /// from that button's template is then started on the button.
        /// </summary>
        private void VideoSourceChanged(ObsaLix.Core.Model.Window w)
        {
            if (!IsLoaded)
                return;

            var button = FindName($"Button{w.Number}") as Button;
            var storyboard = (button.Template.Resources["BlinkStoryboard"] as System.Windows.Media.Animation.Storyboard);
            storyboard.Begin(button, button.Template);
        }

        public bool IsHighlighted
        {
            get => (bool)GetValue(IsHighlightedProperty);
            set => SetValue(IsHighlightedProperty, value);
        }

        /// <summary>
        /// Defaults to false, so a new bubble shows the Normal state.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register(nameof(IsHighlighted), typeof(bool), typeof(WindowBubbleView), new PropertyMetadata(false, IsHighlightedChanged));

        private static void IsHighlightedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WindowBubbleView).GotoState();
        }




        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
        public static readonly DependencyProperty IsExpandedProperty =
          DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(WindowBubbleView), new PropertyMetadata(default(bool), IsExpandedChanged));

        private static void IsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WindowBubbleView).GotoState();
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// Unlike the other two flags, this one defaults to true, so a new bubble starts in the
        /// Active state.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(WindowBubbleView), new PropertyMetadata(true, IsActiveChanged));

        private static void IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WindowBubbleView).GotoState();
        }



        public WindowBubbleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// States are applied here once the template exists, so a bubble with default values shows
        /// Normal, Small and Active before any property changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            GotoState();
        }

        public void GotoState()
        {
            // Passing true uses the template's transitions, so state changes animate instead of
            // switching instantly.
            VisualStateManager.GoToState(this, IsHighlighted ? "Highlighted" : "Normal", true);

            VisualStateManager.GoToState(this, IsExpanded ? "Large" : "Small", true);

            VisualStateManager.GoToState(this, IsActive ? "Active" : "Inactive", true);

            // Expanded bubbles get ZIndex 1 on their ListBoxItem so they draw over neighbours; the
            // step is skipped when the bubble is not inside a ListBoxItem.
            var listBoxItem = this.FindVisualParent<ListBoxItem>();

            listBoxItem?.SetValue(Panel.ZIndexProperty, IsExpanded ? 1 : 0);
        }
    }
}
