/*
 * Messenger message carrying only its sender, for an editor item rotation change.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemRotationChangedMessage : MvxMessage
    {
        public EditorItemRotationChangedMessage(object sender) : base(sender)
        {
        } 
    }
}
