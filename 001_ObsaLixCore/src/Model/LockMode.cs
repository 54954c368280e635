/*
 * Off is 0, Genlock 1 and Framelock 2.
 */
namespace ObsaLix.Core.Model
{
    public enum LockMode
    {
        Off, Genlock, Framelock
    }
}
