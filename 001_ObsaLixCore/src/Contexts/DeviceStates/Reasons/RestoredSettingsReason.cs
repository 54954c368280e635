/*
 * Reason with the RESTORED_SETTINGS code, an empty message and no exception attached.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class RestoredSettingsReason : ReasonBase
    {
            public RestoredSettingsReason()
            {
                Code = (int)ReasonCode.RESTORED_SETTINGS;
                Message = "";
            }
    }
}
