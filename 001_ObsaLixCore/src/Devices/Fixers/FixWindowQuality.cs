/*
 * Repeatedly asks the quality provider for statistics on the configuration, and while they report
 * errors lowers the quality value of one window that sits on a canvas. Each pass with errors
 * strictly lowers one window's value, so the loop either reaches a configuration without errors or
 * throws when no window or no lower type is left. FixedWindowQuality ends true only if at least
 * one window was changed.
 */
namespace ObsaLix.Core.Devices.Fixers
{
    using System;
    using System.Linq;
    using ObsaLix.Core.Extensions;
    using ObsaLix.Core.Model.WindowProviders;
    public class FixWindowQuality
    {
        private CORIOmaster _configuration;
        private WindowQualityProvider _provider;

        public FixWindowQuality(CORIOmaster configuration, WindowQualityProvider provider)
        {
            _configuration = configuration;
            _provider = provider;
        }

        public void Apply ()
        {
            // Cleared first so the flag reflects only changes made during this run.
            _configuration.FixedWindowQuality = false;
            ConfigurationInfo info = null;
            do
            {
                info = _provider.GenerateStatistics(_configuration);
                if (info.HasErrors)
                {
                    _configuration.FixedWindowQuality = true;
                    //Select window 
                    var window = _configuration.Windows.Where( w=> w.Canvas != Model.Canvas.NoCanvas).OrderBy(w=>w.WDPQ).LastOrDefault();
                    if (window == null)
                        throw new System.Exception("Unable to select a window to fix your configuration");

                    //Select window quality type.
                    var type = info.WindowQualities.Where(wq => wq.TypeID < window.WDPQ).FirstOrDefault();
                    if (type == null)
                        throw new System.Exception("Unable to select a lower quality window type to fix your configuration");
                    window.WDPQ = type.TypeID;
                }

            } while (info.HasErrors);
        }
    }
}
