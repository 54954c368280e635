/*
 * Off is 0, Locked 1 and Unlocked 2.
 */
namespace ObsaLix.Core.Model
{
    public enum LockStatus
    {
        Off, Locked, Unlocked
    }


}
