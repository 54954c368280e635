/*
 * Carries the progress of a module update transfer on the messenger: the card and the percentage
 * done.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class ModuleUpdateTransferProgressMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        /// <summary>
        /// ModuleEvents publishes only values of zero or above.
        /// </summary>
        public int PercentComplete { get; protected set; }

        public ModuleUpdateTransferProgressMessage(object sender, Card card, int percentComplete) : base(sender)
        {
            this.Card = card;
            this.PercentComplete = percentComplete;
        }
    }
}
