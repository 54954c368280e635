/*
 * Messenger message carrying only its sender, for an editor item visibility change.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemVisibleChangedMessage : MvxMessage
    {
        public EditorItemVisibleChangedMessage(object sender) : base(sender)
        {
        }
    }
}
