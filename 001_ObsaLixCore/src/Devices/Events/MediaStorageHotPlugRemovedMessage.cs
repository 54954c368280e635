/*
 * Carries a USB hot-plug removal on the messenger, naming the affected card, which may be null.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class MediaStorageHotPlugRemovedMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        public MediaStorageHotPlugRemovedMessage(object sender, Card card) : base(sender)
        {
            this.Card = card;
        }
    }
}
