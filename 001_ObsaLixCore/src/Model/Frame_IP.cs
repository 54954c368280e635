/*
 * Two values, i and p, numbered 0 and 1.
 */
namespace ObsaLix.Core.Model
{
    public enum Frame_IP
    {
        i,
        p
    }
}
