/*
 * Base contract that the other controller interfaces extend: a settable messenger, a message
 * processor and a model builder, plus the device passed in on registration.
 */
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Messaging;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IController
    {
        IMvxMessenger Messenger { get; set; }
        MessageProcessor MessageProcessor { get; }
        IModelBuilder ModelBuilder { get; }

        void Registered(CORIOmasterController device);
        void Unregistered();

        CORIOmasterController Device { get; set; }
    }


}
