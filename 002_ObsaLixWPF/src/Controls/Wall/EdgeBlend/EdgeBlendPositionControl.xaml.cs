using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Wall.EdgeBlend
{
    /// <summary>
    /// Arrow buttons that nudge an output while its edge blend is set up; shown by EdgeBlendPositionAdorner.
    /// </summary>
    public partial class EdgeBlendPositionControl : UserControl
    {
        public EdgeBlendPositionControl()
        {
            InitializeComponent();
        }
    }
}
