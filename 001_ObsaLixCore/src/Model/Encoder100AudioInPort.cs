/*
 * None is 0, Analog 1 and Hdmi 2, all explicit.
 */
namespace ObsaLix.Core.Model
{
    public enum Encoder100AudioInPort
    {
        None = 0,
        Analog = 1,
        Hdmi = 2
    }



}
