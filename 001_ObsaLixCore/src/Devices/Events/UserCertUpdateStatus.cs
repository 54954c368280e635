/*
 * Certificate update status; OK is 0, so an unset status reads as OK.
 */
namespace ObsaLix.Core.Devices.Events
{
    public enum UserCertUpdateStatus
    {
        OK, FAIL, InProgress
    }
}
