/*
 * Two outcomes, UseLocal or Canceled; UseLocal is 0 and therefore the default.
 */
namespace ObsaLix.Core.Contexts.DeviceStates
{
    public enum WindowQualityTypeResult
    {
        UseLocal,
        Canceled
    }

}
