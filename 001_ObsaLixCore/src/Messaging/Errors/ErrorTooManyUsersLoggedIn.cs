/*
 * Error with the fixed code -145 and an empty description; LoginMessage matches this CodeID.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorTooManyUsersLoggedIn : ErrorBase
    {
        public const int CodeID = -145;

        public ErrorTooManyUsersLoggedIn() : base(CodeID, "") { }
    }
}
