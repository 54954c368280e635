/*
 * P is 0 and N is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum SyncPolarity
    {
        P = 0, N
    }




}
