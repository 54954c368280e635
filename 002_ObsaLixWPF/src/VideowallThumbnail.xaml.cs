using System.Windows.Controls;

namespace ObsaLix.WPF
{
    /// <summary>
    /// Interaction logic for VideowallThumbnail.xaml
    /// </summary>
    public partial class VideoWallThumbnail : UserControl
    {
        /// <summary>
        /// The control has no code of its own; this only loads its XAML.
        /// </summary>
        public VideoWallThumbnail()
        {
            this.InitializeComponent();
        }
    }
}
