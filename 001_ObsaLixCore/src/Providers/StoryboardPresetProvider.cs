using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Providers
{
    /// <summary>
    /// Offers the named storyboards of the current configuration as presets and takes them on the
    /// device. The list is rebuilt on every configuration change between Initialise and Cleanup.
    /// </summary>
    public class StoryboardPresetProvider : MvxNotifyPropertyChanged, IPresetProvider
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDeviceManagerService _deviceManagerService;
        private readonly IMvxMessenger _messenger;
        private MvxSubscriptionToken _configurationChangedToken;
        private MvxSubscriptionToken _stbdCurrentChangedToken;

        public StoryboardPresetProvider(IConfigurationService configurationService, IDeviceManagerService deviceManagerService, IMvxMessenger messenger)
        {
            _configurationService = configurationService;
            _deviceManagerService = deviceManagerService;
            _messenger = messenger;
        }

        public ObservableCollection<Storyboard> Storyboards { get; private set; }

        public Task TakeStoryboard(Storyboard storyboard)
        {
            return _deviceManagerService.TakeStoryboardAsync(storyboard);
        }

        public void Initialise()
        {
            _configurationChangedToken = _messenger.Subscribe<ConfigurationChangedMesssage>(m => RefreshStoryboards());
            _stbdCurrentChangedToken = _messenger.Subscribe<StbdCurrentChangedMessage>(OnStbdCurrentChanged);
            RefreshStoryboards();
        }

        public void Cleanup()
        {
            _messenger.Unsubscribe<ConfigurationChangedMesssage>(_configurationChangedToken);
            _messenger.Unsubscribe<StbdCurrentChangedMessage>(_stbdCurrentChangedToken);
        }

        /// <summary>
        /// A take (offline, or reported by the device) makes the storyboard the canvas's current one,
        /// and its windows and regions take the storyboard's final values, as the device shows them.
        /// </summary>
        private void OnStbdCurrentChanged(StbdCurrentChangedMessage message)
        {
            var storyboard = _configurationService.Configuration.Storyboards.FirstOrDefault(s => s.Number == message.Storyboard);
            if (message.Canvas == null || storyboard == null)
                return;

            using (new SuspendImmediateMode(_deviceManagerService.DeviceContext.Device))
            {
                message.Canvas.StbdCurrent = message.Storyboard;
                storyboard.Evaluate(TimeSpan.MaxValue);
            }
        }

        private void RefreshStoryboards()
        {
            Storyboards = new ObservableCollection<Storyboard>(_configurationService.Configuration.Storyboards.Where(s => !string.IsNullOrEmpty(s.Name)));
            RaisePropertyChanged(nameof(Storyboards));
        }
    }
}
