/*
 * Code-behind for the C3540 card layout user control, whose constructor only loads the component
 * defined in its XAML markup.
 */
using ObsaLix.Core;
using System.Windows.Controls;
using static ObsaLix.Core.ViewModels.Settings.CardConfiguration.AvipCardSettingsViewModel;

namespace ObsaLix.WPF.Controls.Settings.CardConfiguration
{
    /// <summary>
    /// Interaction logic for C3540CardLayoutControl.xaml
    /// </summary>
    public partial class C3540CardLayoutControl : UserControl
    {
        public C3540CardLayoutControl()
        {
            InitializeComponent();
        }
    }
}
