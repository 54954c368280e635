/*
 * Models an HDMI output card with one connector whose selectable resolutions are a filtered view
 * of the device-wide resolution list. The constructor fills two lookup lists: preset names and
 * custom pixel clocks in MHz. Preset resolutions pass only by exact name; custom ones must fit
 * within 3840x2528 and have a clock within the comparer's tolerance of a listed value. Create must
 * run before Resolutions is read, because the filter reads Configuration.Resources.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Model
{
    [CardType("HDMI 4K 1-OUT")]
    public class HDMI4K1OutputCard : OutputCard, IC3540SupportCard, IC3510SupportCard, IC3503SupportCard, IMWPSupportCard
    {
        public const string CardTypeID = "HDMI 4K 1-OUT";

        /// <summary>
        /// Tolerance is in MHz, because pixel clocks are divided by 10^6 before comparison, so
        /// 0.0001 allows about 100 Hz either way.
        /// </summary>
        private PixelClockComparer _pixelClockComparer = new PixelClockComparer(0.0001);
        private List<double> _supportedCustomPixelClockValues = new List<double>();
        private List<string> _validResolutions = new List<string>();

        /// <summary>
        /// The lookup lists are filled here, so filtering works as soon as Create has supplied
        /// Configuration.
        /// </summary>
        public HDMI4K1OutputCard()
        {
            // HDMI 4K 1-OUT must be set before Create is called by System
            SetValue(CardTypeID, "CardType", Operation.DefaultValue, true);

            CreateSupportedResolutionList();
            CreateSupportedCustomPixelClockList();
        }


        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            OutputConnectors.Add(Configuration.ModelBuilder.Create<HDMI4KOutputConnector>(new { Configuration }));
        }


        public override IEnumerable<Resolution> Resolutions
        {
            get
            {
                // Lazily evaluated, so each enumeration re-filters the current device list.
                return Configuration.Resources.Resolutions.Where(r => IsSupportedResolution(r));
            }
        }


        private bool IsSupportedResolution(Resolution resolution)
        {
            if (resolution.IsCustom)
            {
                // LINQ Contains with a comparer tests each listed value through Equals. For
                // example, 148351648 Hz gives 148.351648 and matches, but 148352000 Hz gives
                // 148.352, which is 0.000352 off and fails.
                return resolution.HActive <= 3840 && resolution.VActive <= 2528 &&
                    _supportedCustomPixelClockValues.Contains(resolution.PixelClock / Math.Pow(10, 6), _pixelClockComparer);
            }
            else
            {
                // Preset resolutions match only by exact, case-sensitive name; dimensions and
                // clock are not checked.
                return _validResolutions.Contains(resolution.Name);
            }
        }


        private void CreateSupportedCustomPixelClockList()
        {
            _supportedCustomPixelClockValues.Add(27.0);
            _supportedCustomPixelClockValues.Add(74.175824);
            _supportedCustomPixelClockValues.Add(74.25);
            _supportedCustomPixelClockValues.Add(148.351648);
            _supportedCustomPixelClockValues.Add(148.5);
            _supportedCustomPixelClockValues.Add(260.0);
            _supportedCustomPixelClockValues.Add(296.703296);
            _supportedCustomPixelClockValues.Add(297.0);
        }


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
            _validResolutions.Add("3840x2160p23.98");
            _validResolutions.Add("3840x2160p24");
            _validResolutions.Add("3840x2160p25");
            _validResolutions.Add("3840x2160p29.97");
            _validResolutions.Add("3840x2160p30");
        }
    }


    /// <summary>
    /// Treats two doubles as equal when they differ by no more than Tolerance.
    /// </summary>
    public class PixelClockComparer : IEqualityComparer<double>
    {
        public double Tolerance { get; set; }

        public PixelClockComparer(double tolernace)
        {
            Tolerance = tolernace;
        }

        public bool Equals(double x, double y)
        {
            if (x == y) return true;
            if (x == null) return false;
            if (y == null) return false;
            // The band is inclusive at both ends, so a difference of exactly Tolerance still
            // counts as equal.
            return y >= (x - Tolerance) && y <= (x + Tolerance);
        }

        /// <summary>
        /// Plain hash of the value; the LINQ Contains call above compares through Equals.
        /// </summary>
        public int GetHashCode(double obj)
        {
            if (obj == null) return 0;
            return obj.GetHashCode();
        }
    }
}
