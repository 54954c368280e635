using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// Edits a display, shown for EquipmentDisplayDetailsViewModel in a window of its own.
    /// </summary>
    public partial class EquipmentDisplayDetailsView : BasePageView, ICustomDialog
    {
        public EquipmentDisplayDetailsView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Display";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
