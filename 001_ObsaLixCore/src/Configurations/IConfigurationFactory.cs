/*
 * Factories build a configuration with Create, then finalise it with a separate Complete call.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Configurations
{
    public interface IConfigurationFactory
    {
        CORIOmaster Configuration { get; set; }
        IConfiguration Create();
        void Complete();
    }
}
