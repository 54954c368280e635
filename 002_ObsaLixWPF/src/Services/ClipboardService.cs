/*
 * Wraps the WPF clipboard for text and announces each SetText with a ClipboardSetMessage on the
 * messenger; CopyID and CutID are fixed marker strings.
 */
using ObsaLix.Core.Services;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using System.Windows;

namespace ObsaLix.WPF.Services
{
    public class ClipboardService : IClipboardService
    {
        public string CopyID { get; } = "CG2 COPY";
        public string CutID { get; } = "CG2 MOVE";


        public void SetText(string value)
        {
            Clipboard.SetText(value);
            // The message is published only after the clipboard write returns, so if
            // Clipboard.SetText throws, no message goes out.
            Mvx.Resolve<IMvxMessenger>().Publish(new ClipboardSetMessage(this));
        }

        public string GetText()
        {
            return Clipboard.GetText();
        }
    }
}
