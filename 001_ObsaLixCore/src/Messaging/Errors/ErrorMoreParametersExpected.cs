/*
 * Error with the fixed code -110 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorMoreParametersExpected : ErrorBase
    {
        public const int CodeID = -110;
        
        public ErrorMoreParametersExpected() : base(CodeID, "") { }
    }
}
