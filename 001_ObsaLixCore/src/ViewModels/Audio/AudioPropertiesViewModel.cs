/*
 * Lists the configuration's SPDIF audio outputs as AudioOutputViewModel items and selects the
 * first one on Start. It exposes the system's audio feature flags. It also offers a cut-to-black
 * switch that reads and writes the selected output's AudioMute.
 */
using System.Linq;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Audio
{
    public class AudioPropertiesViewModel : BaseViewModel
    {
        private ObservableNotifiableCollection<AudioOutputViewModel> _audioOutputViewModels = new ObservableNotifiableCollection<AudioOutputViewModel>();
        private AudioOutputViewModel _selectedItem;

        public ObservableNotifiableCollection<AudioOutputViewModel> AudioOutputViewModels
        {
            get { return _audioOutputViewModels; }
            set
            {
                _audioOutputViewModels = value;
                RaisePropertyChanged();
            }
        }

        public AudioOutputViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged();
            }
        }

        public bool SupportsAudioTab { get { return ConfigurationService.Configuration.SystemSettings.SupportsAudioTab; } }
        public bool SupportsAudio { get { return ConfigurationService.Configuration.SystemSettings.SupportsAudio; } }

        public override void Start()
        {
            // Only SPDIFOutputConnector outputs are listed, and other audio outputs are skipped.
            // Each item is created and started with its connector as Channel.
            foreach (var channel in ConfigurationService.Configuration.AllAudioOutputs.OfType<SPDIFOutputConnector>())
            {
                var vm = ObjectCreator.CreateAndStart<AudioOutputViewModel>(new { Channel = channel });
                AudioOutputViewModels.Add(vm);
            }
            // SelectedItem is null when the configuration has no SPDIF outputs.
            SelectedItem = AudioOutputViewModels.FirstOrDefault();
        }

        protected override void OnDisposeManaged()
        {
            AudioOutputViewModels.Clear();
            // The property is left null after disposal, so it must not be read afterwards.
            AudioOutputViewModels = null;
        }

        public bool IsCutToBlack
        {
            // Requires a selected output. True maps to AudioMute.On and false maps to
            // AudioMute.Off, directly on that output's connector.
            get { return SelectedItem.Channel.AudioMute == AudioMute.On; }
            set { SelectedItem.Channel.AudioMute = value ? AudioMute.On : AudioMute.Off; }
        }
    }


    public class AudioOutputViewModel : BaseViewModel
    {
        public AudioOutputConnector Channel { get; set; }
    }
}
