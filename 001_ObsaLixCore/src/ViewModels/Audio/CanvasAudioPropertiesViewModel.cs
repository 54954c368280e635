/*
 * Lists the audio-input choices for one canvas and keeps SelectedItem in step with the canvas's
 * current audio settings. It also builds a label naming the outputs that carry the canvas's audio.
 * Start fills the list from IAudioProvider and subscribes to PropertyChangedMessage on the main
 * thread. Each incoming message refreshes the label, rebuilds the list, or only recomputes the
 * selection. A user pick goes through the SelectedItem setter, which calls Apply to publish a
 * request. The later canvas change only moves the selection, without applying again.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels.Audio
{
    public class CanvasAudioPropertiesViewModel : BaseViewModel
    {
        public ObservableNotifiableCollection<AudioInputViewModel> AudioInputViewModels { get; set; } = new ObservableNotifiableCollection<AudioInputViewModel>();

        private AudioInputViewModel _selectedItem;
        private MvxSubscriptionToken _propertyChangedMessageToken;
        public Canvas Canvas { get; set; }

        [MvxInject]
        public IAudioProvider AudioProvider { get; set; }

        public AudioInputViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reassigning the current item returns early, so no duplicate request is
                // published.
                if (_selectedItem == value)
                    return;
                _selectedItem = value;
                // Apply runs before the change notification. Assigning null clears the selection
                // without any request.
                value?.Apply();
                RaisePropertyChanged();
            }
        }

        public bool SupportsAudio { get { return ConfigurationService.Configuration.SystemSettings.SupportsAudio; } }
        public bool SupportsAudioBar { get { return ConfigurationService.Configuration.SystemSettings.SupportsAudioBar; } }

        public string InputLabel { get { return ""; } }

        public string OutputsLabel
        {
            get
            {
                // True when any video output whose layout shows this canvas has audio enabled.
                var isMain =
                    Canvas.Configuration.AllVideoOutputs.Any(
                        o => o.Layout.Canvas == Canvas && o.AudioEnable == AudioEnable.On);
                var outputs =
                    Canvas.Configuration.AllAudioOutputs.Where(o => o.Layout == Canvas.Number && o.AudioEnable == AudioEnable.On)
                        .Select(o => o.Alias);
                // With isMain true and aliases A and B, this gives "Displays, A,B". With only
                // alias A, it gives "A". With neither, it gives an empty string.
                return (isMain ? "Displays" : "") + ((isMain && outputs.Any()) ? ", " : "") + string.Join(",", outputs);
            }
        }

        public override void Start()
        {
            PopulateSources();
            _propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
        }

        private void PopulateSources()
        {
            // Rebuilds the list from scratch, so the earlier entry instances are dropped and the
            // selection is recomputed.
            AudioInputViewModels.Clear();
            AudioInputViewModels.AddRange(AudioProvider?.GetAudioInputViewModelSourcesFor(Canvas));
            UpdateSelectedItem();
        }

        private void UpdateSelectedItem()
        {
            // Writes the field, not the property, so Apply is not called for a state the canvas
            // already has. The result is null when no entry matches.
            _selectedItem = AudioInputViewModels.FirstOrDefault(a => a.Selected());
            RaisePropertyChanged(() => SelectedItem);
        }

        private void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            // Drops messages from other configurations and from senders that are not DaltalinBase.
            if ((obj.Sender as DaltalinBase)?.Configuration != Canvas.Configuration)
                return;

            // The checks return at the first match. Label changes come from video output layouts
            // or audio output enabling. Input enabling or a window moving between canvases changes
            // which sources exist, so the list is rebuilt. Changes to the canvas's own audio
            // properties only move the selection.
            if (obj.Sender is VideoOutputConnector && obj.PropertyName == "Layout")
            {
                RaisePropertyChanged(() => OutputsLabel);
                return;
            }
            if (obj.Sender is IAudioOutputConnector && obj.PropertyName == "AudioEnable")
            {
                RaisePropertyChanged(() => OutputsLabel);
                return;
            }
            if (obj.Sender is IAudioInputConnector && obj.PropertyName == "AudioEnable")
            {
                PopulateSources();
                return;
            }
            if (obj.Sender is Window && obj.PropertyName == "Canvas")
            {
                PopulateSources();
                return;
            }
            if (obj.Sender == Canvas && (obj.PropertyName == "AudioSource" || obj.PropertyName == "AudioFollowWindow" || obj.PropertyName == "AudioMode"))
            {
                UpdateSelectedItem();
            }
        }

        protected override void OnDisposeManaged()
        {
            // Unsubscribing first stops later messages from rebuilding a list that is being torn
            // down.
            Messenger.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
            AudioInputViewModels.Clear();
            AudioInputViewModels = null;
        }
    }
}
