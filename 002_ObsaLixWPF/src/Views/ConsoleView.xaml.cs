using System.Windows;
using ObsaLix.WPF.Views.Equipment;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The device console shown for ConsoleViewModel, in a window of its own.
    /// </summary>
    public partial class ConsoleView : BasePageView, ICustomDialog
    {
        public ConsoleView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Console";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => false;
    }
}
