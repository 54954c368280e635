/*
 * Four value kinds numbered 0 to 3, OriginalValue first.
 */
namespace ObsaLix.Core.Model
{
    public enum Operation
    {
        OriginalValue = 0,
        DefaultValue,
        BaseValue,
        AnimationValue
    }
}
