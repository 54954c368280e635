using System.Windows;
using ObsaLix.WPF.Views.Equipment;

namespace ObsaLix.WPF.Views
{
    /// <summary>
    /// The wall editor's preset list shown for PresetManagmentViewModel, in a window of its own.
    /// </summary>
    public partial class PresetManagmentView : BasePageView, ICustomDialog
    {
        public PresetManagmentView()
        {
            InitializeComponent();
        }

        public ResizeMode ResizeMode => ResizeMode.CanResize;
        public bool ShowInTaskbar => false;
        public string Title => "Preset Management";
        public WindowStyle ViewStyle => WindowStyle.ToolWindow;
        public bool IsModal => true;
    }
}
