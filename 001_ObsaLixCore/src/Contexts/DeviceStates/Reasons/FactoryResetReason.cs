/*
 * Reason with the SompeopleDidFactoryReset code, an empty message and no exception attached.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class FactoryResetReason : ReasonBase
    {
            public FactoryResetReason()
            {
                Code = (int)ReasonCode.SompeopleDidFactoryReset;
                Message = "";
            }
    }
}
