using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// The display inventory shown for EquipmentDisplayListViewModel in a window of its own.
    /// </summary>
    public partial class EquipmentDisplayListView : BasePageView, ICustomDialog
    {
        public EquipmentDisplayListView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Displays";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
