/*
 * Error with the fixed code -125 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorErrorWritingToField : ErrorBase
    {
        public const int CodeID = -125;

        public ErrorErrorWritingToField() : base(CodeID, "") { }
    }
}
