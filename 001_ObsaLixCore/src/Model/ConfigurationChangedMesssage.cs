using ObsaLix.Core.Devices;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Published when another configuration becomes the current one (a new, loaded or pulled one).
    /// </summary>
    public class ConfigurationChangedMesssage : MvxMessage
    {
        public ConfigurationChangedMesssage(object sender, CORIOmaster configuration) : base(sender)
        {
            Configuration = configuration;
        }

        public CORIOmaster Configuration { get; private set; }
    }
}
