/*
 * Three GetDataMode values, System, Local and Sync, numbered 0 to 2.
 */
namespace ObsaLix.Core.Model
{
    public enum GetDataMode
    {
        System,
        Local,
        Sync
    }
}
