using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaLix.WPF.Controls {
    /// <summary>
    /// Interaction logic for ButtonImageSmall.xaml
    /// </summary>
    public partial class ButtonImageSmall : Button {
        #region Properties
        /// <summary>
        /// The owner type here is ButtonImageSmall, so these are separate from ButtonImage's
        /// properties of the same names. Setting one never sets the other.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
                DependencyProperty.Register("ImageSource", typeof(string), typeof(ButtonImageSmall), null);

        /// <summary>
        /// The path to the image displayed by default. With no metadata, it defaults to null.
        /// </summary>
        public string ImageSource {
            // XAML and bindings bypass these accessors, so they must only wrap GetValue and
            // SetValue.
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
        /// <summary>
        /// Registered names must match the CLR property names for XAML to resolve them.
        /// </summary>
        public static readonly DependencyProperty ImageHoverSourceProperty =
                DependencyProperty.Register("ImageHoverSource", typeof(string), typeof(ButtonImageSmall), null);

        /// <summary>
        /// The path to the image displayed while the mouse is over the button.
        /// </summary>
        public string ImageHoverSource {
            get { return (string)GetValue(ImageHoverSourceProperty); }
            set { SetValue(ImageHoverSourceProperty, value); }
        }
        public static readonly DependencyProperty ImagePressedSourceProperty =
                DependencyProperty.Register("ImagePressedSource", typeof(string), typeof(ButtonImageSmall), null);

        /// <summary>
        /// The path to the image displayed while the mouse is pressed on the button.
        /// </summary>
        public string ImagePressedSource {
            get { return (string)GetValue(ImagePressedSourceProperty); }
            set { SetValue(ImagePressedSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageDisabledSourceProperty =
            DependencyProperty.Register("ImageDisabledSource", typeof(string), typeof(ButtonImageSmall), null);

        /// <summary>
        /// The path to the image displayed while the button isn't enabled.
        /// </summary>
        public string ImageDisabledSource {
            get { return (string)GetValue(ImageDisabledSourceProperty); }
            set { SetValue(ImageDisabledSourceProperty, value); }
        }
        #endregion


        public ButtonImageSmall() {
            InitializeComponent();
        }
    }
}
