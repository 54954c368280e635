/*
 * Visibilty is 0 and Enabled 1.
 */
namespace ObsaLix.Core.Model.Security
{

    public enum SecurityAccessOperation
    {
        Visibilty,
        Enabled
    }
}
