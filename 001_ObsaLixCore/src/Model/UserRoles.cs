/*
 * Three roles in declaration order User, PowerUser, Administrator, so User is zero.
 */
namespace ObsaLix.Core.Model
{
    public enum UserRoles
    {
        User,
        PowerUser,
        Administrator
    }
}
