/*
 * Two single-member enums; each has only HDMI at 0, which is also its default.
 */
namespace ObsaLix.Core.Model
{
    public enum HDMI2KTypeChoice
    {
        HDMI = 0
    }

    public enum HDMI4KTypeChoice
    {
        HDMI = 0
    }
}
