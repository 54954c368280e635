using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines a no_card object where a card has not been placed in the <see cref="CORIOmaster"/>
    /// chassis slots.
    /// </summary>
    public class NoCard : Card, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Initialises a <see cref="NoCard"/> object
        /// </summary>
        public NoCard()
        {
            // An empty slot accepts both input and output cards.
            SetValue(AllowedCardCategory.Input | AllowedCardCategory.Output, "AllowedCardCategory", Operation.DefaultValue, true);
            SetValue("NO CARD", "CardType", Operation.DefaultValue, true);
        }


        /// <summary>
        /// Gets the <see cref="Connector"/>s for this card
        /// </summary>
        /// <returns>A collection of <see cref="Connector"/>s for this card</returns>
        public override IEnumerable<Connector> GetConnectors()
        {
            // Returns an empty sequence, so an empty slot never contributes connectors.
            yield break;
        }
    }   
}
