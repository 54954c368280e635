/*
 * Four-input SDI card model. The constructor records its type string as the default CardType, and
 * Create stores the configuration and then builds four SDIInputConnector instances through its
 * model builder.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    [CardType("SDI_3G 4-IN")]
    public class SDI3G4InputCard : InputCard, IMWPSupportCard
    {
        public const string CardTypeID = "SDI_3G 4-IN";

        public SDI3G4InputCard()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            // Configuration is assigned first because the builder is reached through it and it is
            // passed to each connector.
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
        }
    }
}
