using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Wall
{
    /// <summary>
    /// An item on the wall canvas; its DataContext is the EditorItem it shows.
    /// </summary>
    public partial class EditorItemControl : UserControl
    {
        public EditorItemControl()
        {
            InitializeComponent();
        }
    }
}
