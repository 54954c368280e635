/*
 * Four-input HDMI card model. The constructor records its type string as the default CardType, and
 * Create stores the configuration and then builds four HDMI2KInputConnector instances through its
 * model builder.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    [CardType("HDMI_2K 4-IN")]
    public class HDMI2K4Input : InputCard, IMWPSupportCard
    {
        public const string CardTypeID = "HDMI_2K 4-IN";

        public HDMI2K4Input()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            // Configuration is assigned first because the builder is reached through it and it is
            // passed to each connector.
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KInputConnector>(new { Configuration }));
        }
    }
}
