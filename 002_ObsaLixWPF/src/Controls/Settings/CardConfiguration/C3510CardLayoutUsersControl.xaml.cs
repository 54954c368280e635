/*
 * Code-behind for the C3510 card layout user control; its constructor only builds the component
 * from its XAML.
 */
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Settings.CardConfiguration
{
    /// <summary>
    /// Interaction logic for C3510CardLayoutControl.xaml
    /// </summary>
    public partial class C3510CardLayoutControl : UserControl
    {
        public C3510CardLayoutControl()
        {
            InitializeComponent();
        }
    }
}
