namespace ObsaLix.Core.Model
{
    /// <summary>
    /// READY is 0, so a default value reads as ready.
    /// </summary>
    public enum ModuleStatus
    {
        READY = 0,
        SHUTDOWN,
        BOOTING,
        UPDATING,
        BOOTFAILED,
        UPDATEFAILED,
        CARDFAILED,
        BUSY,
        // No module status, e.g. a slot whose module is gone.
        None
    }
}
