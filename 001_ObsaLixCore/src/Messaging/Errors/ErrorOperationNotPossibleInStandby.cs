/*
 * Error with the fixed code -152 and an empty description; callers compare against CodeID.
 */
namespace ObsaLix.Core.Messaging.Errors
{
    public class ErrorOperationNotPossibleInStandby : ErrorBase
    {
        public const int CodeID = -152;

        public ErrorOperationNotPossibleInStandby() : base(CodeID, "") { }
    }
}
