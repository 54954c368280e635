using System.Windows.Controls;

namespace ObsaLix.WPF
{
    /// <summary>
    /// Interaction logic for PresetThumbnail.xaml
    /// </summary>
    public partial class PresetThumbnail : UserControl
    {
        /// <summary>
        /// The control has no code of its own; this only loads its XAML.
        /// </summary>
        public PresetThumbnail()
        {
            this.InitializeComponent();
        }
    }
}
