/*
 * Sets up a C3-510 configuration with its identity and version strings, API version, and four
 * canvases and layouts. It overrides no other step, so the base defaults apply and no front panel
 * is built.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using System;

namespace ObsaLix.Core.Configurations
{
    public class C3510ConfigurationFactory : BaseConfigurationFactory
    {
        protected override void OnConfigure()
        {
            Configuration.SystemSettings.Model_Number = "C3-510";
            Configuration.SystemSettings.Model_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Version = "V1.406_0M.P4 CORIOmaster mini C3-510";
            Configuration.SystemSettings.Software_Date = "Feb 13 2019 14:35:45";
            Configuration.SystemSettings.API_Version = Version.Parse("4.6.11285");
            Configuration.SystemSettings.MaxCanvases = 4;
            Configuration.SystemSettings.MaxLayouts = 4;
        }
    }
}
