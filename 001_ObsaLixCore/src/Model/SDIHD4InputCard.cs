using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines behaviour of the SDI_HD 4-IN input card
    /// </summary>
    [CardType("SDI_HD 4-IN")]
    public class SDIHD4InputCard : InputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Titles SDI_HD 4-IN card
        /// </summary>
        public const string CardTypeID = "SDI_HD 4-IN";


        /// <summary>
        /// Defines behaviour of the SDI_HD 4-IN input card
        /// </summary>
        public SDIHD4InputCard()
        {
            // SDI_HD 4-IN must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }


        /// <summary>
        /// Determines the behaviour of SDI_HD 4-IN card after creation. This method is called by 
        /// <see cref="SystemModelFactory"/> after creation of the <see cref="System"/> object.
        /// </summary>
        /// <param name="configuration"></param>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            // Four identical connectors are added in order, one for each input on the card.
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SDIInputConnector>(new { Configuration }));
        }
    }
}
