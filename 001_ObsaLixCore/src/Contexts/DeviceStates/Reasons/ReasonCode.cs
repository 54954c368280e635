/*
 * The members take implicit values from 0 in declaration order, so General is 0; inserting or
 * reordering members changes any stored or compared number.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    /// <summary>
    /// The codes the reasons carry in <see cref="IReason.Code"/>.
    /// </summary>
    public enum ReasonCode
    {
        General,
        ChangeToLocalRequest,
        UnKnownHostName,
        AccessDenied,
        HostUnreachable,
        ConnectionRefused,
        Timeout,
        InvalidUserNameOrPassword,
        TooManyUsers,
        SomeoneAutoDidLogOut,
        SompeopleDidFactoryReset,
        RESTART_DETECTED,
        RESTORED_SETTINGS,
        NETWORK_SETTINGS_WERE_CHANGED,
        CERTIFICATE_SETTINGS_WERE_CHANGED,
        PowerChange
    }
}
