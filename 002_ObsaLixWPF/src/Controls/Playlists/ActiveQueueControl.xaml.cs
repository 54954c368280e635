/*
 * Code-behind for the active queue user control; its constructor only builds the XAML component.
 */
using MvvmCross.Core.ViewModels;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls.Playlists
{
    public partial class ActiveQueueControl : UserControl
    {
        public ActiveQueueControl()
        {
            InitializeComponent();
        }
    }
}
