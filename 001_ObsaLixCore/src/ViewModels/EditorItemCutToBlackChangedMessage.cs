/*
 * Messenger message carrying only its sender, for an editor item cut-to-black change.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemCutToBlackChangedMessage : MvxMessage
    {
        public EditorItemCutToBlackChangedMessage(object sender) : base(sender)
        {

        }
    }
}
