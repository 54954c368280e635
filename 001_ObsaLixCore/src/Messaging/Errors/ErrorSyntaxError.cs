/*
 * Error with the fixed code -103 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorSyntaxError : ErrorBase
    {
        public const int CodeID = -103;

        public ErrorSyntaxError() : base(CodeID, "") { }
    }
}
