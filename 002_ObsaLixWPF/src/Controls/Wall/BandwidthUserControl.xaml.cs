using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaLix.WPF.Controls.Wall
{
    /// <summary>
    /// Interaction logic for BandwidthUserControl.xaml
    /// </summary>
    public partial class BandwidthUserControl : UserControl
    {
        /// <summary>
        /// The value property
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(BandwidthUserControl),
            new PropertyMetadata(0d, OnValueChanged));

        /// <summary>
        /// The max value property
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(BandwidthUserControl),
            new PropertyMetadata(0d));

        /// <summary>
        /// The viewable width property
        /// </summary>
        public static readonly DependencyProperty ViewableWidthProperty = DependencyProperty.Register("ViewableWidth", typeof(double), typeof(BandwidthUserControl),
            new PropertyMetadata(0d, OnViewableWidthChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="BandwidthUserControl"/> class.
        /// </summary>
        public BandwidthUserControl()
        {
            InitializeComponent();

            // Bindings inside the grid resolve against this control, while the control's own
            // DataContext stays inherited so outside bindings to Value and MaxValue still use the
            // parent's context.
            LayoutRoot.DataContext = this;
        }


        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bandwidthControl = d as BandwidthUserControl;

            // Both sections take the raw value as their width in unscaled units; fitting them to
            // the visible area is left to the LayoutTransform set in ScaleToWidth.
            bandwidthControl.FirstSection.Width = (double)e.NewValue;
            bandwidthControl.SecondSection.Width = (double)e.NewValue;
        }

        /// <summary>
        /// Gets the width full.
        /// </summary>
        /// <value>
        /// The width full.
        /// </value>
        public double WidthFull => Math.Max(Value, MinWidth);

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }
        /// <summary>
        /// Gets or sets the width of the viewable.
        /// </summary>
        /// <value>
        /// The width of the viewable.
        /// </value>
        public double ViewableWidth
        {
            get => (double)GetValue(ViewableWidthProperty);
            set => SetValue(ViewableWidthProperty, value);
        }

        /// <summary>
        /// Called when [viewable width changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnViewableWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bandwidthControl = d as BandwidthUserControl;

            bandwidthControl.ScaleToWidth();
        }

        /// <summary>
        /// Handles the SizeChanged event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // Only ScaleX is ever adjusted, so height changes need no rescale.
            if (e.WidthChanged)
            {
                var bandwidthControl = sender as BandwidthUserControl;
                bandwidthControl.ScaleToWidth();
            }
        }

        /// <summary>
        /// Scales to width.
        /// </summary>
        private void ScaleToWidth()
        {
            // Default ratio of maximum to value. Example: MaxValue 800, Value 1000, MinWidth 0
            // gives 0.8. If Value and MinWidth are both 0, the ratio is infinity, or NaN when
            // MaxValue is also 0; neither passes the "< 1" test, so full scale is used unless the
            // width branch applies.
            var desiredScaleX = MaxValue / Math.Max(Value, MinWidth);

            // Runs when the unscaled bar plus horizontal margins does not fit. Example:
            // ViewableWidth 500, margins 10 and 10, WidthFull 960 gives 480 / 960 = 0.5.
            if (ViewableWidth < WidthFull + Margin.Left + Margin.Right)
            {
                // scale to accommodate viewable
                desiredScaleX = (ViewableWidth - Margin.Left - Margin.Right) / WidthFull;

                // The fit ratio is applied only when it is below MaxValue / Value; otherwise
                // MaxValue / Value is applied.
                if (desiredScaleX < MaxValue / Value)
                {
                    (LayoutTransform as ScaleTransform).ScaleX = desiredScaleX;
                }
                else
                {
                    (LayoutTransform as ScaleTransform).ScaleX = MaxValue / Value;
                }
            }
            else if (desiredScaleX < 1)
            {
                // scale to accommodate max
                (LayoutTransform as ScaleTransform).ScaleX = desiredScaleX;
            }
            else
            {
                // use full scale
                (LayoutTransform as ScaleTransform).ScaleX = 1;
            }

            // The marker gets the inverse scale so its fixed 2-unit width is not stretched or
            // squashed along with the bars.
            MaxValueMarker.LayoutTransform = (LayoutTransform as ScaleTransform).Inverse as Transform;
        }
    }
}
