/*
 * Drives the timeline editor. It keeps one StoryboardViewModel per configured storyboard, tracks
 * the selected one and records keyframes while recording is on. Start builds the mirrored
 * collection, hands each storyboard the current Canvas and subscribes to PropertyChangedMessage on
 * the main thread. When a window property changes during recording in animation mode, the handler
 * adds a keyframe at the selected storyboard's clock time. OnDisposeManaged drops the subscription
 * and the collection.
 */
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.TimelineEditor
{
    public class StoryboardTimelineEditorViewModel : BaseViewModel
    {
		/// <summary>
		/// Kept so OnDisposeManaged can unsubscribe; it stays null when Messenger is null at Start.
		/// </summary>
		MvxSubscriptionToken _propertyChangedMessageToken;
        ObservableViewModelCollection<StoryboardViewModel,Storyboard> _storyboardViewModels;
        public ObservableViewModelCollection<StoryboardViewModel,Storyboard> StoryboardViewModels { 
            get { return _storyboardViewModels; } 
            set {_storyboardViewModels = value; RaisePropertyChanged("StoryboardViewModels"); }
        }

		StoryboardViewModel _selectedItem;
		public StoryboardViewModel SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				// The field is stored before the check, so SelectedItem already returns the new
				// value below. Setting null skips the re-evaluation but still raises the change.
				_selectedItem = value;
				if (SelectedItem != null)
				{
					// The selected storyboard must reset the base values in case the 'Duration' has changed
					// and then evaluate the animations
					ConfigurationService.Configuration.Operation = Operation.BaseValue;
					ConfigurationService.Configuration.Operation = Operation.AnimationValue;
					SelectedItem.Storyboard.Evaluate();
				}
				RaisePropertyChanged("SelectedItem");
			}
		}

        Canvas _canvas;
        public Canvas Canvas {
            get { return _canvas; }
            set { _canvas = value; RaisePropertyChanged("Canvas");}
        }

        public override void Start()
        {
            StoryboardViewModels = new ObservableViewModelCollection<StoryboardViewModel, Storyboard>(ConfigurationService.Configuration.Storyboards, s =>
            {
                // Canvas is read each time the factory runs, so it should be set before Start for
                // the storyboards wrapped then.
                s.Canvas = Canvas;
                return ObjectCreator.CreateAndStart<StoryboardViewModel>(new
                {
                    Storyboard = s
                });
            });

            _propertyChangedMessageToken = Messenger?.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
        }

        protected override void OnDisposeManaged()
        {
            Messenger.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
            StoryboardViewModels.Dispose();
            StoryboardViewModels = null;
        }

        void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            // A keyframe is recorded only when every guard passes: a storyboard is selected, the
            // change does not come from playback, recording is on, the sender is a Window and the
            // operation is AnimationValue.
            if (SelectedItem == null)
                return;

            if (obj.IsAnimating)
                return;

            if (!ConfigurationService.Configuration.IsRecording)
                return;

            if (!(obj.Sender is Window))
                return;

            var storyboard = SelectedItem.Storyboard;

            if (ConfigurationService.Configuration.Operation == Operation.AnimationValue)
            {
                var keyFrame = new Keyframe();
                keyFrame.TargetObject = obj.Sender;
                keyFrame.TargetProperty = obj.PropertyName;

                // A KeyFrameTypeAttribute on the changed property chooses the interpolation; a
                // property without one defaults to Linear.
                var attribute = ObsaLix.Core.Helpers.Reflected.PropertyAttribute<KeyFrameTypeAttribute>(keyFrame.TargetObject, obj.PropertyName);
                if (attribute != null)
                    keyFrame.KeyFrameType = attribute.KeyFrameType;
                else
                    keyFrame.KeyFrameType = KeyFrameType.Linear;

                // The value is stored as text and keyed at the clock's current time, so a change
                // made while the clock sits at time t becomes a keyframe at t.
                keyFrame.Value = obj.NewValue.ToString();
                keyFrame.KeyTime = storyboard.Clock.CurrentTime;

                storyboard.Animations.Add(keyFrame);
            }
        }
    }
}
