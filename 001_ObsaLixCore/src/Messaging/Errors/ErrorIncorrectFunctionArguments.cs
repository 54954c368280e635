/*
 * Error with the fixed code -141 and an empty description; CodeID allows matching.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorIncorrectFunctionArguments : ErrorBase
    {
        public const int CodeID = -141;

        public ErrorIncorrectFunctionArguments() : base(CodeID, "") { }
    }
}
