/*
 * Two-input HDBaseT card model. The constructor records its type string as the default CardType,
 * and Create stores the configuration and then builds two HDBaseTInputConnector instances through
 * its model builder.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    [CardType("HDBASET 2-IN")]
    public class HDBaseT2InputCard : InputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "HDBASET 2-IN";

        public HDBaseT2InputCard()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);            
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            // Configuration must be assigned first; it is passed to each new connector.
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDBaseTInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDBaseTInputConnector>(new { Configuration }));
        }
    }
}
