using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaLix.WPF.Controls {
    /// <summary>
    /// Interaction logic for ButtonImage.xaml
    /// </summary>
    public partial class ButtonImage : Button {
        #region Properties
        /// <summary>
        /// All four image properties hold paths as plain strings. With no metadata, each defaults
        /// to null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
                DependencyProperty.Register("ImageSource", typeof(string), typeof(ButtonImage), null);

        /// <summary>
        /// The path to the image displayed by default.
        /// </summary>
        public string ImageSource {
            // XAML and bindings call GetValue and SetValue directly, bypassing these accessors.
            // Any logic added here would be skipped.
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
        /// <summary>
        /// Registered names must match the CLR property names for XAML to resolve them.
        /// </summary>
        public static readonly DependencyProperty ImageHoverSourceProperty =
                DependencyProperty.Register("ImageHoverSource", typeof(string), typeof(ButtonImage), null);

        /// <summary>
        /// The path to the image displayed while the mouse is over the button.
        /// </summary>
        public string ImageHoverSource {
            get { return (string)GetValue(ImageHoverSourceProperty); }
            set { SetValue(ImageHoverSourceProperty, value); }
        }
        public static readonly DependencyProperty ImagePressedSourceProperty =
                DependencyProperty.Register("ImagePressedSource", typeof(string), typeof(ButtonImage), null);

        /// <summary>
        /// The path to the image displayed while the mouse is pressed on the button.
        /// </summary>
        public string ImagePressedSource {
            get { return (string)GetValue(ImagePressedSourceProperty); }
            set { SetValue(ImagePressedSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageDisabledSourceProperty =
            DependencyProperty.Register("ImageDisabledSource", typeof(string), typeof(ButtonImage), null);

        /// <summary>
        /// The path to the image displayed while the button isn't enabled.
        /// </summary>
        public string ImageDisabledSource {
            get { return (string)GetValue(ImageDisabledSourceProperty); }
            set { SetValue(ImageDisabledSourceProperty, value); }
        }



        #endregion


        public ButtonImage() {
            InitializeComponent();
        }
    }
}
