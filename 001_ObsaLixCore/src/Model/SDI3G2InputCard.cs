using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines behaviour of the SDI_3G 2-IN input card
    /// </summary>
    [CardType("SDI_3G 2-IN")]
    public class SDI3G2InputCard : InputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Titles SDI_3G 2-IN card
        /// </summary>
        public const string CardTypeID = "SDI_3G 2-IN";


        /// <summary>
        /// Defines behaviour of the SDI_3G 2-IN input card
        /// </summary>
        public SDI3G2InputCard()
        {
            // SDI_3G 2-IN must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }


        /// <summary>
        /// Determines the behaviour of SDI_3G 2-IN card after creation. This method is called by 
        /// <see cref="SystemModelFactory"/> after creation of the <see cref="System"/> object.
        /// </summary>
        /// <param name="configuration"></param>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            // Each Add creates one input connector; two calls give the card's two inputs.
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
        }
    }
}
