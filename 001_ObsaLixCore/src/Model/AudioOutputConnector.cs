/*
 * Audio output connector model whose enable, mute, layout and followed-window values live in the
 * inherited value store with constructor defaults. Changing the followed window publishes a
 * FollowedWindowChangedMessage through the inherited Messenger, carrying the old and new numbers.
 * FollowedOutputConnectorCollection holds such connectors without duplicates.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Model
{
    public class AudioOutputConnector : OutputConnector, IAudioOutputConnector
    {
        public AudioOutputConnector()
        {
            // Defaults are layout 0, audio enabled, unmuted and following window 1.
            SetValue(0, "Layout", Operation.DefaultValue, true);
            SetValue(AudioEnable.On, "AudioEnable", Operation.DefaultValue, true);
            SetValue(AudioMute.Off, "AudioMute", Operation.DefaultValue, true);
            SetValue(1, "AudioFollowWindow", Operation.DefaultValue, true);
        }

        /// <summary>
        /// Stored as an int, converted through LayoutNameToIntTypeConverter and marked internal
        /// only.
        /// </summary>
        [PropertyTypeConverter(typeof(LayoutNameToIntTypeConverter))]
        [InternalOnlyProperty]
        public int Layout
        {
            get { return ((int)GetValue("Layout")); }
            set { SetValue(value, "Layout"); }
        }

        public AudioEnable AudioEnable
        {
            get { return ((AudioEnable)GetValue("AudioEnable")); }
            set { SetValue(value, "AudioEnable"); }
        }

        public AudioMute AudioMute
        {
            get { return ((AudioMute)GetValue("AudioMute")); }
            set { SetValue(value, "AudioMute"); }
        }

        public int AudioFollowWindow
        {
            get { return ((int)GetValue("AudioFollowWindow")); }
            set
            {
                // The old number is read before storing so the message can carry both. The message
                // goes out on every set, even an unchanged one: setting 1 over 1 publishes old 1,
                // new 1.
                int oldWindow = AudioFollowWindow;
                SetValue(value, "AudioFollowWindow");
                Messenger.Publish(new FollowedWindowChangedMessage(this, this, oldWindow, value));
            }
        }
    }

    /// <summary>
    /// Payload for followed-window subscribers: the connector plus its previous and new window
    /// numbers.
    /// </summary>
    public class FollowedWindowChangedMessage : MvxMessage
    {
        public AudioOutputConnector Channel { get; protected set; }
        public int OldWindow { get; protected set; }
        public int NewWindow { get; protected set; }

        public FollowedWindowChangedMessage(object sender, AudioOutputConnector channel, int oldWindow, int newWindow) : base(sender)
        {
            Channel = channel;
            OldWindow = oldWindow;
            NewWindow = newWindow;
        }
    }

    public class FollowedOutputConnectorCollection : VersionedObservableNotifiableCollection<AudioOutputConnector>
    {
        public FollowedOutputConnectorCollection() : base() { }

        /// <summary>
        /// Skips the insert when the item is already present, so adding one connector twice leaves
        /// a single entry and the requested index is ignored.
        /// </summary>
        protected override void InsertItem(int index, AudioOutputConnector item)
        {
            if (!base.Contains(item))
                base.InsertItem(index, item);
        }
    }
}
