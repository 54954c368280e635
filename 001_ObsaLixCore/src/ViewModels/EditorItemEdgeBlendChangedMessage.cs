/*
 * Messenger message carrying its sender and an EdgeBlendChangedStatus, so subscribers can tell
 * which kind of edge-blend change occurred.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class EditorItemEdgeBlendChangedMessage : MvxMessage
    {
        public EditorItemEdgeBlendChangedMessage(object sender, EdgeBlendChangedStatus status) : base(sender)
        {
            Status = status;
        }

        public EdgeBlendChangedStatus Status { get; set; }
    }
}
