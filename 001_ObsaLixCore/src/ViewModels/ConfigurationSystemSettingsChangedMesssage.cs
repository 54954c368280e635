/*
 * An MvvmCross messenger message with no payload beyond the sender passed to the base constructor.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class ConfigurationSystemSettingsChangedMesssage : MvxMessage
    {

        public ConfigurationSystemSettingsChangedMesssage(object sender) : base(sender)
        {
        }

    }
}
