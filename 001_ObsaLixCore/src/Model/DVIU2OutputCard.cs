using ObsaLix.Core.Devices;
using ObsaLix.Core.Resources;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines behaviour of the DVI_U 2-OUT output card
    /// </summary>
    [CardType("DVI_U 2-OUT")]
    public class DVIU2OutputCard : OutputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Titles DVI_U 2-OUT card
        /// </summary>
        public const string CardTypeID = "DVI_U 2-OUT";


        /// <summary>
        /// Defines behaviour of the DVI_U 2-OUT output card
        /// </summary>
        public DVIU2OutputCard()
        {
            // DVI_U 2-OUT must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }


        /// <summary>
        /// Determines the behaviour of DVI_U 2-OUT card after creation. This method is called by 
        /// <see cref="SystemModelFactory"/> after creation of the <see cref="System"/> object.
        /// </summary>
        /// <param name="configuration"></param>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            // Two connectors are added, one for each physical output, and they are indexed in the
            // order they are added.
            OutputConnectors.Add(Configuration.ModelBuilder.Create<DVIUOutputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<DVIUOutputConnector>(new { Configuration }));
        }


        /// <summary>
        /// Gets the list of allowed resolutions for DVI_U 2-OUT output card.
        /// 
        /// Resolutions with a pixel clock above 162 MHz are excluded from the output resolution selection.
        /// </summary>
        public override IEnumerable<Resolution> Resolutions
        {
            get
            {
                // PixelClock is in Hz, so 162000000 is 162 MHz; custom and named resolutions are
                // filtered alike, with no name check.
                return Configuration.Resources.Resolutions.Where(r => r.PixelClock <= 162000000);
            }
        }
    }
}
