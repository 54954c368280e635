using System.Windows;

namespace ObsaLix.WPF.Views.Equipment
{
    /// <summary>
    /// A view that the presenter opens in a window of its own, with these window settings.
    /// </summary>
    public interface ICustomDialog
    {
        ResizeMode ResizeMode { get; }
        bool ShowInTaskbar { get; }
        string Title { get; }
        WindowStyle ViewStyle { get; }
        bool IsModal { get; }
    }
}
