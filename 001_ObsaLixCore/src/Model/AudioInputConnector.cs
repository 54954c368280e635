/*
 * Abstract base for audio inputs that keeps enable, level and mute in the inherited name-keyed
 * value store, with defaults of on, zero and off set at construction.
 */
namespace ObsaLix.Core.Model
{
    public abstract class AudioInputConnector : InputConnector, IAudioInputConnector
    {
        public AudioInputConnector()
        {
            // Seeding with Operation.DefaultValue gives each getter a stored value of the matching
            // type to cast from the start.
            SetValue(AudioEnable.On, "AudioEnable", Operation.DefaultValue, true);
            SetValue(0, "AudioLevel", Operation.DefaultValue, true);
            SetValue(AudioMute.Off, "AudioMute", Operation.DefaultValue, true);
        }

        public AudioEnable AudioEnable
        {
            get { return ((AudioEnable)GetValue("AudioEnable")); }
            set { SetValue(value, "AudioEnable"); }
        }

        public int AudioLevel
        {
            get { return ((int)GetValue("AudioLevel")); }
            set { SetValue(value, "AudioLevel"); }
        }

        public AudioMute AudioMute
        {
            get { return ((AudioMute)GetValue("AudioMute")); }
            set { SetValue(value, "AudioMute"); }
        }
    }
}
