/*
 * Lists the connection and activity states a device can be in; Disconnected is 0, so it is the
 * default value.
 */
namespace ObsaLix.Core.Contexts
{
    public enum DeviceState
    {
        Disconnected,
        DisconnectedWithReason,
        Connecting,
        Connected,
        LoggedIn,
        Pulling,
        Pushing,
        BackingUpToSDCard,
        RestoringFromSDCard,
        TakingPreset,
        ApplyNetworkSettings,
        ApplyCertificateSettings
    }
}
