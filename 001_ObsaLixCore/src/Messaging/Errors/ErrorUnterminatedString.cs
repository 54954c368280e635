/*
 * Error with the fixed code -115 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorUnterminatedString : ErrorBase
    {
        public const int CodeID = -115;

        public ErrorUnterminatedString() : base(CodeID, "") { }
    }
}
