/*
 * Error with the fixed code -108 and an empty description; callers compare against CodeID.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorCommaOrCloseBracketExpected : ErrorBase
    {
        public const int CodeID = -108;
        
        public ErrorCommaOrCloseBracketExpected() : base(CodeID, "") { }
    }
}
