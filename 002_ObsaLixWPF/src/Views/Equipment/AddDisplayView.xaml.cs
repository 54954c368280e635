using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// Assigns the display to a connector, shown for AddDisplayViewModel in a window of its own.
    /// </summary>
    public partial class AddDisplayView : BasePageView, ICustomDialog
    {
        public AddDisplayView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Assign Display";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
