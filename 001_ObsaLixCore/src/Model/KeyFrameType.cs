/*
 * Linear is 0 and the default; Discrete is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum KeyFrameType
    {
        Linear,
        Discrete
    }
}
