// Stand-in for Xceed.Wpf.Toolkit.MessageBox: shows the message through the WPF message box.
// Written from the call in ObsaLix.WPF (InteractionService).
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
