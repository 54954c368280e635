using ObsaLix.Core.Devices;
using ObsaLix.Core.Resources;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines behaviour of the SDI_3G 2-out output card
    /// </summary>
    [CardType("SDI_3G 2-OUT")]
    public class SDI3G2OutputCard : OutputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        /// <summary>
        /// Titles SDI_3G 2-OUT card
        /// </summary>
        public const string CardTypeID = "SDI_3G 2-OUT";
        /// <summary>
        /// The list holds only named standard formats; custom resolutions are always rejected by
        /// Resolutions.
        /// </summary>
        private List<string> _validResolutions = new List<string>();


        /// <summary>
        /// Defines behaviour of the SDI_3G 2-out output card
        /// </summary>
        public SDI3G2OutputCard()
        {
            // SDI_3G 2-OUT must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
            CreateSupportedResolutionList();
        }


        /// <summary>
        /// Determines the behaviour of SDI_3G 2-OUT card after creation. This method is called by 
        /// <see cref="SystemModelFactory"/> after creation of the <see cref="System"/> object.
        /// </summary>
        /// <param name="configuration"></param>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            // Each Add gives the card one more physical output, so the card ends up with two
            // outputs in the order they are added.
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SDIOutputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SDIOutputConnector>(new { Configuration }));
        }


        /// <summary>
        /// Gets the list of allowed resolutions for SDI_3G 2-OUT output card.
        /// </summary>
        public override IEnumerable<Resolution> Resolutions
        {
            get
            {
                // Custom resolutions are excluded before the name lookup, so a custom entry whose
                // name matches a listed format is still rejected.
                return Configuration.Resources.Resolutions.Where(r => !r.IsCustom && _validResolutions.Contains(r.Name));
            }
        }


        private void CreateSupportedResolutionList()
        {
            // Names must match Resolution.Name exactly, and 720x487 differs from the 720x480 entry
            // used by the HDMI card.
            _validResolutions.Add("720x487i59.94");
            _validResolutions.Add("720x576i50");
            _validResolutions.Add("1280x720p23.98");
            _validResolutions.Add("1280x720p24");
            _validResolutions.Add("1280x720p25");
            _validResolutions.Add("1280x720p29.97");
            _validResolutions.Add("1280x720p30");
            _validResolutions.Add("1280x720p50");
            _validResolutions.Add("1280x720p59.94");
            _validResolutions.Add("1280x720p60");
            _validResolutions.Add("1920x1080i50");
            _validResolutions.Add("1920x1080i59.94");
            _validResolutions.Add("1920x1080i60");
            _validResolutions.Add("1920x1080p23.98");
            _validResolutions.Add("1920x1080p24");
            _validResolutions.Add("1920x1080p25");
            _validResolutions.Add("1920x1080p29.97");
            _validResolutions.Add("1920x1080p30");
            _validResolutions.Add("1920x1080p50");
            _validResolutions.Add("1920x1080p59.94");
            _validResolutions.Add("1920x1080p60");
        }
    }
}
