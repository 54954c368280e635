/*
 * Serialise is 0 and Deserialize 1, so default(SerializeDirection) is Serialise.
 */
namespace ObsaLix.Core.Devices
{
    public enum SerializeDirection
    {
        Serialise = 0,
        Deserialize
    }
}
