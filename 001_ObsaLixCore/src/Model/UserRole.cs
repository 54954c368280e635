/*
 * Ascending values User 0, PowerUser 1, Administrator 2, so role >= PowerUser admits both higher
 * roles.
 */
namespace ObsaLix.Core.Model
{
    public enum UserRole
    {
        User = 0, PowerUser, Administrator
    }
}
