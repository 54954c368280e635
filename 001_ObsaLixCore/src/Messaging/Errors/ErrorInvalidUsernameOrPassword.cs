/*
 * Error with the fixed code -132 and an empty description; LoginMessage matches this CodeID.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorInvalidUsernameOrPassword : ErrorBase
    {
        public const int CodeID = -132;

        public ErrorInvalidUsernameOrPassword() : base(CodeID, "") { }
    }
}
