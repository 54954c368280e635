/*
 * Base timeline whose GetCurrentValue returns the origin value unchanged unless overridden.
 */
using MvvmCross.Platform;

namespace ObsaLix.Core.Model.Animations
{
	public class Timeline : DaltalinBase
	{
		public virtual object GetCurrentValue(object defaultOriginValue, AnimationClock animationClock)
		{
			return defaultOriginValue;
		}
	}
}
