/*
 * Error with the fixed code -129 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorNotLoggedIn : ErrorBase
    {
        public const int CodeID = -129;

        public ErrorNotLoggedIn() : base(CodeID, "") { }

    }
}
