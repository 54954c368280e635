/*
 * Reason with the RESTART_DETECTED code and a fixed message, with no exception attached.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class RestartDetectedReason : ReasonBase
    {
            public RestartDetectedReason()
            {
                Code = (int)ReasonCode.RESTART_DETECTED;
                Message = "Restart Detected";
            }
    }
}
