/*
 * Discrete key frame for enum values: holds the base value until progress reaches 1, then jumps to
 * Value.
 */
using System;

namespace ObsaLix.Core.Model.Animations
{
    public class DiscreteEnumKeyFrame : EnumKeyFrame
    {
        protected override Enum InterpolateValueCore(Enum baseValue, double progress)
        {
            if (progress < 1d)
            {
                return baseValue;
            }
            return Value;
        }
    }
}
