/*
 * Int key frame that reshapes progress with its easing function when one is set, then blends
 * linearly from the base value to Value.
 */
namespace ObsaLix.Core.Model.Animations
{
	public class EasingIntKeyFrame : Int32KeyFrame
	{
		public IEasingFunction EasingFunction
		{
			get { return _easingFunction; }
			set { Set(ref _easingFunction, value); }
		}
		private IEasingFunction _easingFunction;

		protected override int InterpolateValueCore(int baseValue, double progress)
		{
			var easingFunction = EasingFunction;

			if (easingFunction != null)
				progress = easingFunction.Ease(progress);

			// The cast truncates: 10 to 30 at progress 0.33 gives 16.6, stored as 16.
			return (int)(((1.0 - progress) * baseValue) + (progress * Value));
		}
	}
}
