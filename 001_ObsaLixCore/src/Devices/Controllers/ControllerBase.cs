/*
 * Base for device controllers. The manager attaches a controller to a device through Registered
 * and detaches it with Unregistered. The message processor and model builder are reached through
 * that device, so both are null while the controller is unregistered.
 */
using ObsaLix.Core.Messaging;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.Devices.Controllers
{
    public abstract class ControllerBase : MvxNotifyPropertyChanged, IController
    {
        [MvxInject] public IMvxMessenger Messenger         { get; set; }

        public CORIOmasterController Device                { get; set; }
        public MessageProcessor MessageProcessor           => Device?.MessageProcessor;
        public IModelBuilder ModelBuilder                  => Device?.Configuration?.ModelBuilder;

        public void Registered(CORIOmasterController device)
        {
            Device = device;
        }

        public void Unregistered()
        {
            Device = null;
        }
    }
}
