using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
            RefreshStoryboards();
        }

        public void Cleanup()
        {
            _messenger.Unsubscribe<ConfigurationChangedMesssage>(_configurationChangedToken);
        }

        private void RefreshStoryboards()
        {
            Storyboards = new ObservableCollection<Storyboard>(_configurationService.Configuration.Storyboards.Where(s => !string.IsNullOrEmpty(s.Name)));
            RaisePropertyChanged(nameof(Storyboards));
        }
    }
}
