/*
 * Color key frame that reshapes progress with its easing function when one is set, then blends the
 * base and target colors through PortableColor's scaling and addition operators.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model.Animations
{
	public class EasingPortableColorKeyFrame : PortableColorKeyFrame
	{
		public IEasingFunction EasingFunction
		{
			get { return _easingFunction; }
			set { Set(ref _easingFunction, value); }
		}
		private IEasingFunction _easingFunction;

		protected override PortableColor InterpolateValueCore(PortableColor baseValue, double progress)
		{
			var easingFunction = EasingFunction;

			if (easingFunction != null)
				progress = easingFunction.Ease(progress);

			return (baseValue * (1.0 - progress)) + (Value * progress);
		}
	}
}
