/*
 * Cubic easing, where the ease-in curve is t³, so 0.5 gives 0.125.
 */
namespace ObsaLix.Core.Model.Animations
{
	public class CubicEase : EasingFunctionBase
	{
		protected override double EaseInCore(double normalizedTime)
		{
			return normalizedTime * normalizedTime * normalizedTime;
		}
	}
}
