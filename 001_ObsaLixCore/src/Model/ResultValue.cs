/*
 * Success is 0, so an unset result reads as Success.
 */
namespace ObsaLix.Core.Model
{
    public enum ResultValue
    {
        Success = 0,
        Failed
    }
}
