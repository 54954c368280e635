/*
 * Three execution modes; Immediate is explicitly 0, so an unset value means Immediate.
 */
namespace ObsaLix.Core.Devices
{
    public enum ChangeExecutionMode
    {
        Immediate = 0,
        ImmediatePaused,
        Synchronised
    }
}
