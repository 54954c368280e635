/*
 * On is 0, so an unset standby mode reads On.
 */
namespace ObsaLix.Core.Model
{
    public enum StandbyMode
    {
        On,
        Off
    }
}
