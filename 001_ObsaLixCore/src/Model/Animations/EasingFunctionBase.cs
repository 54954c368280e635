/*
 * Builds ease-in, ease-out or two-halved in-out curves, chosen by EasingMode (default EaseOut),
 * from a subclass's ease-in curve.
 */
using MvvmCross.Platform;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class EasingFunctionBase : DaltalinBase, IEasingFunction
	{
		private EasingMode _easingMode = EasingMode.EaseOut;
		public EasingMode EasingMode
		{
			get { return _easingMode; }
			set { Set(ref _easingMode, value); }
		}

		public double Ease(double normalizedTime)
		{
			switch (EasingMode)
			{
				case EasingMode.EaseIn: return EaseInCore(normalizedTime);
				// Cubic example: 0.5 gives 1 - 0.125 = 0.875.
				case EasingMode.EaseOut: return 1.0 - EaseInCore(1.0 - normalizedTime);
				// Any other mode, cubic example: 0.25 gives 0.0625 and 0.75 gives 0.9375.
				default:
                    if (normalizedTime >= 0.5)
                        return (1.0 - EaseInCore((1.0 - normalizedTime) * 2.0)) * 0.5 + 0.5;
                    return EaseInCore(normalizedTime * 2.0) * 0.5;
			}
		}

        protected abstract double EaseInCore(double normalizedTime);
	}
}
