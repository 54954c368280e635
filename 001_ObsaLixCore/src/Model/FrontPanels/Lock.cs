/*
 * On is 0 here, so an unset lock reads On.
 */
namespace ObsaLix.Core.Model.FrontPanels
{
    public enum Lock
    {
        On,
        Off
    }
}
