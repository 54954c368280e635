/*
 * Single-output SPDIF card, flagged as a virtual card. Its Create adds one SPDIFOutputConnector,
 * and it offers no resolutions.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;

namespace ObsaLix.Core.Model
{    
    [CardType("SPDIF 1-OUT")]
    public class SPDIF1OutputCard : OutputCard, IVirtualCard
    {
        public const string CardTypeID = "SPDIF 1-OUT";

        public SPDIF1OutputCard()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFOutputConnector>(new { Configuration }));
        }

        public override IEnumerable<Resolution> Resolutions
        {
            // Yields an empty sequence instead of filtering the configuration's resources.
            get { yield break; }
        }
    }
}
