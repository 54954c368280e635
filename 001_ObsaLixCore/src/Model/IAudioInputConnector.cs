/*
 * Audio input with enable, mute and an integer level.
 */
namespace ObsaLix.Core.Model
{
    public interface IAudioInputConnector
    {
        AudioEnable AudioEnable { get; set; }

        int AudioLevel { get; set; }

        AudioMute AudioMute { get; set; }
    }
}
