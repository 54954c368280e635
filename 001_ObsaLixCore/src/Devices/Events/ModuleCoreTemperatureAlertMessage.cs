/*
 * Carries a core temperature alert for a card on the messenger.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class ModuleCoreTemperatureAlertMessage : MvxMessage
    {
        public Card Card { get; protected set; }

        /// <summary>
        /// Alerts and CoreTemperature are read from the card's slot data each time they are
        /// accessed, not copied at construction. They therefore show the current values.
        /// </summary>
        public ModuleHealthAlerts Alerts { get => this.Card.Slot.Carddata.Alerts; }

        public int CoreTemperature { get => Card.Slot.Carddata.CoreTemperature; }

        public ModuleCoreTemperatureAlertMessage(object sender, Card card) : base(sender)
        {
            this.Card = card;
        }
    }
}
