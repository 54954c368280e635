/*
 * An output card of type "HDBASET 2-OUT" that adds two HDBaseT output connectors in Create and
 * limits its resolutions by pixel count.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{
    [CardType(CardTypeID)]
    public class HDBaseT2OutputCard : OutputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "HDBASET 2-OUT";
        public HDBaseT2OutputCard()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDBaseTOutputConnector>(new { configuration = Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDBaseTOutputConnector>(new { configuration = Configuration }));
        }

        public override IEnumerable<Resolution> Resolutions
        {
            // Keeps resolutions with at most 2304000 active pixels. 1920 × 1200 is exactly 2304000
            // and passes, while 2560 × 1440 is 3686400 and is dropped.
            get { return Configuration.Resources.Resolutions.Where( r => r.HActive * r.VActive <= 2304000); }
        }
    }
}
