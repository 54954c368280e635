/*
 * Transfer results with explicit values 0 to 4, so reordering members does not renumber them.
 */
namespace ObsaLix.Core.Devices.Events
{
    public enum UpdateTransferResult
    {
        NotSet = 0,
        UpdateComplete = 1,
        UpdateFailedOnModule = 2,
        FileNotFound = 3,
        BPCommsError = 4
    }
}
