/*
 * Error with the fixed code -100 and an empty description; callers compare against CodeID.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorIdentifierOrCommandIsExpected : ErrorBase
    {
        public const int CodeID = -100;

        public ErrorIdentifierOrCommandIsExpected() : base(CodeID, "") { }
    }
}
