/*
 * Carries the end of a media storage operation on the messenger: the card, which may be null, and
 * the integer result code from the device.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class MediaStorageOperationDoneMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        public int ResultCode { get; protected set; }

        public MediaStorageOperationDoneMessage(object sender, Card card, int resultCode) : base(sender)
        {
            this.Card = card;
            this.ResultCode = resultCode;
        }
    }
}
