using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines behaviour of the DVI_U 2-IN input card
    /// </summary>
    [CardType("DVI_U 2-IN")]
    public class DVIU2InputCard : InputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Titles DVI_U 2-IN card
        /// </summary>
        public const string CardTypeID = "DVI_U 2-IN";


        /// <summary>
        /// Defines behaviour of the DVI_U 2-IN input card
        /// </summary>
        public DVIU2InputCard()
        {
            // DVI_U 2-IN must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }


        /// <summary>
        /// Determines the behaviour of DVI_U 2-IN card after creation. This method is called by 
        /// <see cref="SystemModelFactory"/> after creation of the <see cref="System"/> object.
        /// </summary>
        /// <param name="configuration"></param>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            // Two input connectors are added, and their order sets the connector index.
            InputConnectors.Add(Configuration.ModelBuilder.Create<DVIUInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<DVIUInputConnector>(new { Configuration }));
        }
    }
}
