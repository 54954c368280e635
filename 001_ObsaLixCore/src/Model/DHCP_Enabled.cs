/*
 * On is explicitly 0, so the default value is On.
 */
namespace ObsaLix.Core.Model
{
    public enum DHCP_Enabled
    {
        On = 0, Off
    }
}
