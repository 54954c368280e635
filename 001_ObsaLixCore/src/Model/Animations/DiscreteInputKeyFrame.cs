/*
 * Input key frame that holds the previous value until progress reaches 1.0, then jumps to its own
 * Value.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model.Animations
{
	public class DiscreteInputKeyFrame : InputKeyFrame
	{
		protected override InputConnector InterpolateValueCore(InputConnector baseValue, double progress)
		{
			if (progress < 1.0)
				return baseValue;

			return Value;
		}
	}
}
