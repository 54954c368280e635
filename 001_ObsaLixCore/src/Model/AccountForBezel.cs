/*
 * No is 0 and Yes 1, so the default is No.
 */
namespace ObsaLix.Core.Model
{
    public enum AccountForBezel
    {
        No, Yes
    }
}
