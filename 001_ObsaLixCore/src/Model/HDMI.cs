/*
 * Not_Found is 0 and Found 1, both explicit.
 */
namespace ObsaLix.Core.Model
{
    public enum HDMI
    {
        Not_Found = 0, Found = 1
    }
}
