using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// Assigns the source to a connector, shown for AddSourceViewModel in a window of its own.
    /// </summary>
    public partial class AddSourceView : BasePageView, ICustomDialog
    {
        public AddSourceView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Assign Source";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
