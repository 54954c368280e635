/*
 * FullSyncRequired is 0, so a mode never set means a full sync.
 */
namespace ObsaLix.Core.Devices
{
    public enum SynchronizationMode
    {
        FullSyncRequired = 0,
        ChangesOnly
    }
}
