using ObsaLix.Core.Model.WindowProviders;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Wall
{
    /// <summary>
    /// Interaction logic for SystemWindowUsageUserControl.xaml
    /// </summary>
    public partial class SystemWindowUsageUserControl : UserControl
    {
        /// <summary>
        /// The title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SystemWindowUsageUserControl),
            new PropertyMetadata(string.Empty, OnTitleChanged));
        /// <summary>
        /// The high quality scaler group property
        /// </summary>
        public static readonly DependencyProperty HighQualityScalerGroupProperty = DependencyProperty.Register("HighQualityScalerGroup", typeof(ScalerGroup), typeof(SystemWindowUsageUserControl),
            new PropertyMetadata(new ScalerGroup(), OnValueChanged));
        /// <summary>
        /// The preview scaler group property
        /// </summary>
        public static readonly DependencyProperty PreviewScalerGroupProperty = DependencyProperty.Register("PreviewScalerGroup", typeof(ScalerGroup), typeof(SystemWindowUsageUserControl),
            new PropertyMetadata(new ScalerGroup(), OnValueChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemWindowUsageUserControl"/> class.
        /// </summary>
        public SystemWindowUsageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Called when [title changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var usageUserControl = d as SystemWindowUsageUserControl;

            usageUserControl.txbTitle.Text = e.NewValue?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Gets or sets the high quality scaler group.
        /// </summary>
        /// <value>
        /// The high quality scaler group.
        /// </value>
        public ScalerGroup HighQualityScalerGroup
        {
            get => (ScalerGroup)GetValue(HighQualityScalerGroupProperty);
            set => SetValue(HighQualityScalerGroupProperty, value);
        }

        /// <summary>
        /// Gets or sets the preview scaler group.
        /// </summary>
        /// <value>
        /// The preview scaler group.
        /// </value>
        public ScalerGroup PreviewScalerGroup
        {
            get => (ScalerGroup)GetValue(PreviewScalerGroupProperty);
            set => SetValue(PreviewScalerGroupProperty, value);
        }


        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var usageUserControl = d as SystemWindowUsageUserControl;

            // This fires only when a different ScalerGroup object is assigned; changes inside the
            // same object do not recalculate.
            usageUserControl.Calculate();
        }

        /// <summary>
        /// Calculates this instance.
        /// </summary>
        private void Calculate()
        {
            // SectionContainer's width is also used for the preview bar.
            var availableSpace = SectionContainer.ActualWidth;

            // Before the first layout ActualWidth is 0; the SizeChanged handler runs the
            // calculation again once a width exists.
            if (availableSpace == 0 || double.IsInfinity(availableSpace)) return;

            var scalerMax = HighQualityScalerGroup?.Maximum ?? 0;
            // Width of one scaler. Example: 300 units and Maximum 12 give 25 per scaler, so 4 UHQ
            // scalers take 100. A Maximum of 0 collapses every section instead of dividing by
            // zero.
            var scalerWidth = scalerMax != 0 ? availableSpace / scalerMax : 0;
            // The three sections sit side by side, so together they show the share of high-quality
            // scalers in use; a null group or quality entry gives width 0.
            HighQualitySection_UHQ.Width = HighQualityScalerGroup?.WindowQualities["UHQ"]?.ScalersUsed * scalerWidth ?? 0;
            HighQualitySection_EHQ.Width = HighQualityScalerGroup?.WindowQualities["EHQ"]?.ScalersUsed * scalerWidth ?? 0;
            HighQualitySection_HQ.Width = HighQualityScalerGroup?.WindowQualities["HQ"]?.ScalersUsed * scalerWidth ?? 0;

            scalerMax = PreviewScalerGroup?.Maximum ?? 0;
            scalerWidth = scalerMax != 0 ? availableSpace / scalerMax : 0;
            // The preview bar uses the group's total Used count rather than per-quality counts.
            PreviewQualitySection.Width = PreviewScalerGroup?.Used * scalerWidth ?? 0;
        }

        private void SectionContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both containers share this handler, so resizing either one recalculates both bars.
            Calculate();
        }
    }
}
