/*
 * On is 0 here, so the default is On.
 */
namespace ObsaLix.Core.Model
{
    public enum PresetEasing
    {
        On, Off
    }
}
