/*
 * Messenger message carrying only its sender, for a change to an editor item's locked state.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemLockedChangedMessage : MvxMessage
    {
        public EditorItemLockedChangedMessage(object sender) : base(sender)
        {
        }
    }
}
