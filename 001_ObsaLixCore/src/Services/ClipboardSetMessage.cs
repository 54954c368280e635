/*
 * Messenger message carrying only its sender, announcing the clipboard was set.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Services
{
    public class ClipboardSetMessage : MvxMessage
    {
        public ClipboardSetMessage(object sender) : base(sender) { }
    }
}
