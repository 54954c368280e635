using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{
    [CardType(CardTypeID)]
    public class DVII2OutputCard : OutputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "DVI_I 2-OUT";

        public DVII2OutputCard() : base()
        {
            // Stored as a default so the card type is not counted as an edit.
            this.SetValue(CardTypeID, nameof(CardType), Operation.DefaultValue, true);
        }

        public override IEnumerable<Resolution> Resolutions
        {
            get
            {
                // Limit to DVI only 162Mhz pixel clock

                return this.Configuration.Resources.Resolutions.Where(r => r.PixelClock <= 162000000);
            }
        }
        /// <summary>
        /// Setups the default initial values for a display output card.
        /// Usually called by CORIOmaster after creation.
        /// </summary>
        /// <param name="configuration">The CORIOmaster instance.</param>
        public void Create(CORIOmaster configuration)
        {
            this.Configuration = configuration;

            // One connector for each of the two outputs.
            this.OutputConnectors.Add(this.Configuration.ModelBuilder.Create<DVIIOutputConnector>(new { this.Configuration }));
            this.OutputConnectors.Add(this.Configuration.ModelBuilder.Create<DVIIOutputConnector>(new { this.Configuration }));
        }
    }
}
