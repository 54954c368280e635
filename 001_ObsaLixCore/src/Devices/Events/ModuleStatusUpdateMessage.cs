/*
 * Carries a module status change on the messenger, with the card and its status before and after
 * the event.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class ModuleStatusUpdateMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        /// <summary>
        /// Read from the card before ModuleEvents applies the new status.
        /// </summary>
        public ModuleStatus OldStatus { get; protected set; }

        public ModuleStatus NewStatus { get; protected set; }

        public ModuleStatusUpdateMessage(object sender, Card card, ModuleStatus oldStatus, ModuleStatus newStatus) : base(sender)
        {
            this.Card = card;
            this.OldStatus = oldStatus;
            this.NewStatus = newStatus;
        }
    }
}
