/*
 * Four-output HDMI card model whose Create builds four HDMI2KOutputConnector instances from the
 * configuration. Its Resolutions are the configuration's resource resolutions filtered one by one.
 * Custom resolutions pass on size and pixel-clock limits, and named ones pass only if their name
 * is in a fixed list. The constructor fills that list, so it is ready before any query.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{    
    [CardType("HDMI_2K 4-OUT")]
    public class HDMI2K4OutputCard : OutputCard, IC3540SupportCard
    {
        public const string CardTypeID = "HDMI_2K 4-OUT";

        /// <summary>
        /// Exact names accepted for non-custom resolutions; filled only by
        /// CreateSupportedResolutionList.
        /// </summary>
        private List<string> _validResolutions = new List<string>();

        public HDMI2K4OutputCard()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);
            CreateSupportedResolutionList();
        }

        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KOutputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KOutputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KOutputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDMI2KOutputConnector>(new { Configuration }));
        }

        public override IEnumerable<Resolution> Resolutions
        {
            get
            {
                // The filter reruns on each enumeration, so later changes to the configuration's
                // resolutions show up. Configuration must already be set by Create.
                return Configuration.Resources.Resolutions.Where(r => IsSupportedResolution(r));
            }
        }

        private bool IsSupportedResolution(Resolution resolution)
        {
            if (resolution.IsCustom)
            {
                // All three limits must hold: 1920x1080 at 148500000 Hz passes, while 2048 wide or
                // a 148500001 Hz clock fails.
                return (resolution.HActive <= 1920 && resolution.VActive <= 2016 && resolution.PixelClock <= 148500000);
            }
            else
            {
                // Exact, case-sensitive match: "1920x1080p60" passes, but "1920x1080P60" or
                // "3840x2160p30" does not.
                return _validResolutions.Contains(resolution.Name);
            }
        }

        /// <summary>
        /// Covers standard definition, 720p and 1080 modes; resource names must match these strings
        /// exactly.
        /// </summary>
        private void CreateSupportedResolutionList()
        {
            _validResolutions.Add("720x480i59.94");
            _validResolutions.Add("720x480p59.94");
            _validResolutions.Add("720x576i50");
            _validResolutions.Add("720x576p50");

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
