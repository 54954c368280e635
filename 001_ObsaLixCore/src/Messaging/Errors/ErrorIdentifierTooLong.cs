/*
 * Error with the fixed code -105 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorIdentifierTooLong : ErrorBase
    {
        public const int CodeID = -105;
        
        public ErrorIdentifierTooLong() : base(CodeID, "") { }
    }
}
