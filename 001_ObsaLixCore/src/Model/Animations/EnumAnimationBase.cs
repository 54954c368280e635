/*
 * Typed entry point for enum animations: the untyped GetCurrentValue rejects a null origin and
 * casts it to Enum, the typed overload rejects a null clock, and only then does the subclass's
 * GetCurrentValueCore compute the value.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class EnumAnimationBase : AnimationTimeline
	{
		public sealed override Type TargetPropertyType { get { return typeof(Enum); } }

		public override object GetCurrentValue(object defaultOriginValue, AnimationClock animationClock)
		{
			if (defaultOriginValue == null)
				throw new ArgumentNullException("defaultOriginValue");

			return GetCurrentValue((Enum)defaultOriginValue, animationClock);
		}
		
		public Enum GetCurrentValue(Enum defaultOriginValue, AnimationClock animationClock)
		{
			if (animationClock == null)
				throw new ArgumentNullException("animationClock");

			return GetCurrentValueCore(defaultOriginValue, animationClock);
		}

		protected abstract Enum GetCurrentValueCore(Enum defaultOriginValue, AnimationClock animationClock);
	}
}
