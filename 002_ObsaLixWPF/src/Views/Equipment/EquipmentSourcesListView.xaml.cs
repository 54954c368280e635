using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// The source inventory shown for EquipmentSourcesListViewModel in a window of its own.
    /// </summary>
    public partial class EquipmentSourcesListView : BasePageView, ICustomDialog
    {
        public EquipmentSourcesListView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Sources";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
