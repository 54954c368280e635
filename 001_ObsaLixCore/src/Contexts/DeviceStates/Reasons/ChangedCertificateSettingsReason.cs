/*
 * Reason with the CERTIFICATE_SETTINGS_WERE_CHANGED code, an empty message and no exception
 * attached.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class ChangedCertificateSettingsReason : ReasonBase
    {
            public ChangedCertificateSettingsReason()
            {
                Code = (int)ReasonCode.CERTIFICATE_SETTINGS_WERE_CHANGED;
                Message = "";
            }
    }
}
