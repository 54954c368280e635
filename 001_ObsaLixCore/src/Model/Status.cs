/*
 * OK is 0, then INVALID, FREE and UNKNOWN.
 */
namespace ObsaLix.Core.Model
{
    public enum Status
    {
        OK, INVALID, FREE, UNKNOWN
    }
}
