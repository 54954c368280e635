/*
 * Discrete integer key frame, typed Discrete on construction: keeps the base value for any
 * progress below 1 and switches to Value at 1.
 */
namespace ObsaLix.Core.Model.Animations
{
    public class DiscreteInt32KeyFrame : Int32KeyFrame
    {
        public DiscreteInt32KeyFrame()
        {
            KeyFrameType = KeyFrameType.Discrete;
        }

        protected override int InterpolateValueCore(int baseValue, double progress)
        {
            if (progress < 1d)
            {
                return baseValue;
            }
            return Value;
        }
    }
}
