/*
 * Typed entry point for int animations: the untyped overload rejects null before unboxing to int,
 * which also throws on any other boxed type, the typed overload rejects a null clock, and
 * GetCurrentValueCore computes the result.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class Int32AnimationBase : AnimationTimeline
	{
		public sealed override Type TargetPropertyType { get { return typeof(int); } }

		public override object GetCurrentValue(object defaultOriginValue, AnimationClock animationClock)
		{
			if (defaultOriginValue == null)
				throw new ArgumentNullException("defaultOriginValue");

			return GetCurrentValue((int)defaultOriginValue, animationClock);
		}

		public int GetCurrentValue(int defaultOriginValue, AnimationClock animationClock)
		{
			if (animationClock == null)
				throw new ArgumentNullException("animationClock");

			return GetCurrentValueCore(defaultOriginValue, animationClock);
		}

		protected abstract int GetCurrentValueCore(int defaultOriginValue, AnimationClock animationClock);
	}
}
