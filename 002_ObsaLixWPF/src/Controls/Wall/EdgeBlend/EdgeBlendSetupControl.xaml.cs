using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Wall.EdgeBlend
{
    /// <summary>
    /// Adds or removes the edge blend of an overlap area; shown by EdgeBlendAreaAdorner.
    /// </summary>
    public partial class EdgeBlendSetupControl : UserControl
    {
        public EdgeBlendSetupControl()
        {
            InitializeComponent();
        }
    }
}
