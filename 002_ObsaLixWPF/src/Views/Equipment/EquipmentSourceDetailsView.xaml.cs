using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// Edits a source, shown for EquipmentSourceDetailsViewModel in a window of its own.
    /// </summary>
    public partial class EquipmentSourceDetailsView : BasePageView, ICustomDialog
    {
        public EquipmentSourceDetailsView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Source";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
