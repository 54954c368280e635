/*
 * Error with the fixed code -113 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorUnrecognisedFieldName : ErrorBase
    {
        public const int CodeID = -113;

        public ErrorUnrecognisedFieldName() : base(CodeID, "") { }
    }
}
