/*
 * Audio output with enable and mute but no level.
 */
namespace ObsaLix.Core.Model
{
    public interface IAudioOutputConnector
    {
        AudioEnable AudioEnable { get; set; }

        AudioMute AudioMute { get; set; }
    }
}
