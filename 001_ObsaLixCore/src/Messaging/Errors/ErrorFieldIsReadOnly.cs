/*
 * Error with the fixed code -121 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorFieldIsReadOnly : ErrorBase
    {
        public const int CodeID = -121;

        public ErrorFieldIsReadOnly() : base(CodeID, "") { }
    }
}
