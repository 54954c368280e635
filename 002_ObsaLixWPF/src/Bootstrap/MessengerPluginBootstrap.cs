/*
 * An MvvmCross bootstrap action that has the messenger plugin loaded through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.WPF.Bootstrap
{
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<PluginLoader>
    {
        public MessengerPluginBootstrap()
        {
        }
    }
}
