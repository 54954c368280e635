/*
 * Reason with the SomeoneAutoDidLogOut code and an empty message. It carries no exception.
 */
namespace ObsaLix.Core.Contexts.DeviceStates.Reasons
{
    public class AutoLogoutReason : ReasonBase
    {
        public AutoLogoutReason()
        {
            Code = (int)ReasonCode.SomeoneAutoDidLogOut;
            Message = "";
        }
    }
}
