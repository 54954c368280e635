/*
 * Reason with the NETWORK_SETTINGS_WERE_CHANGED code, an empty message and no exception attached.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class ChangedNetworkSettingsReason : ReasonBase
    {
            public ChangedNetworkSettingsReason()
            {
                Code = (int)ReasonCode.NETWORK_SETTINGS_WERE_CHANGED;
                Message = "";
            }
    }
}
