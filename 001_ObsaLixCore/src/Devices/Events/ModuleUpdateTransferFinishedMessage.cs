/*
 * Carries the result of a module update transfer on the messenger, with the card it applies to.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class ModuleUpdateTransferFinishedMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        /// <summary>
        /// Parsed from the event text ignoring case.
        /// </summary>
        public UpdateTransferResult UpdateTransferResult { get; protected set; }

        public ModuleUpdateTransferFinishedMessage(object sender, Card card, UpdateTransferResult updateTransferResult) : base(sender)
        {
            this.Card = card;
            this.UpdateTransferResult = updateTransferResult;
        }
    }
}
