/*
 * Typed entry point for PortableColor animations: the untyped GetCurrentValue rejects a null
 * origin and casts it to PortableColor, the typed overload rejects a null clock, and the
 * subclass's GetCurrentValueCore then computes the color.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class PortableColorAnimationBase : AnimationTimeline
	{
		public sealed override Type TargetPropertyType { get { return typeof(PortableColor); } }

		public override object GetCurrentValue(object defaultOriginValue, AnimationClock animationClock)
		{
			if (defaultOriginValue == null)
				throw new ArgumentNullException("defaultOriginValue");

			return GetCurrentValue((PortableColor)defaultOriginValue, animationClock);
		}

		public PortableColor GetCurrentValue(PortableColor defaultOriginValue, AnimationClock animationClock)
		{
			if (animationClock == null)
				throw new ArgumentNullException("animationClock");

			return GetCurrentValueCore(defaultOriginValue, animationClock);
		}

		protected abstract PortableColor GetCurrentValueCore(PortableColor defaultOriginValue, AnimationClock animationClock);
	}
}
