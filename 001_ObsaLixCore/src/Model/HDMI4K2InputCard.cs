using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    [CardType(CardTypeID)]
    public class HDMI4K2InputCard : InputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "HDMI_4K 2-IN";

        public HDMI4K2InputCard() : base()
        {
            // The card type is written as a default value, so it counts as the original and does
            // not show as an edit.
            this.SetValue(CardTypeID, nameof(CardType), Operation.DefaultValue, true);
        }

        /// <summary>
        /// Setups the default initial values for an input card.
        /// Usually called by CORIOmaster after creation.
        /// </summary>
        /// <param name="configuration">The CORIOmaster instance.</param>
        public void Create(CORIOmaster configuration)
        {
            // Must be set before the connectors are built, since ModelBuilder is read through it.
            this.Configuration = configuration;

            // Two connectors are added, one for each input of this two-input card.
            this.InputConnectors.Add(this.Configuration.ModelBuilder.Create<HDMI4KInputConnector>(new { this.Configuration }));
            this.InputConnectors.Add(this.Configuration.ModelBuilder.Create<HDMI4KInputConnector>(new { this.Configuration }));
        }
    }
}
