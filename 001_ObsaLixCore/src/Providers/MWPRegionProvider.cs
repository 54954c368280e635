using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Services;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Providers
{
    /// <summary>
    /// Keeps the model's regions in step with an exchange: when a RegionExchangedMessage comes
    /// (published by the disconnected state offline, by the device's REGION events online), the
    /// two regions swap their sources. Listens between Initialise and Cleanup.
    /// </summary>
    public class MWPRegionProvider : IMWPRegionProvider
    {
        private readonly IDeviceManagerService _deviceManagerService;
        private readonly IMvxMessenger _messenger;
        private MvxSubscriptionToken _regionExchangedToken;

        public MWPRegionProvider(IDeviceManagerService deviceManagerService, IMvxMessenger messenger)
        {
            _deviceManagerService = deviceManagerService;
            _messenger = messenger;
        }

        public void Initialise()
        {
            _regionExchangedToken = _messenger.Subscribe<RegionExchangedMessage>(OnRegionExchanged);
        }

        public void Cleanup()
        {
            _messenger.Unsubscribe<RegionExchangedMessage>(_regionExchangedToken);
        }

        private void OnRegionExchanged(RegionExchangedMessage message)
        {
            // A region whose name was not found has no source to give.
            if (message.Region == null || message.NewRegion == null)
                return;

            // The device has already made the exchange (or there is none), so nothing is sent.
            using (new SuspendImmediateMode(_deviceManagerService.DeviceContext.Device))
            {
                var source = message.Region.VideoSource;
                message.Region.VideoSource = message.NewRegion.VideoSource;
                message.NewRegion.VideoSource = source;
            }
        }
    }
}
