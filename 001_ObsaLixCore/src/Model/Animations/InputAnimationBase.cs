/*
 * Typed entry point for InputConnector animations: the untyped GetCurrentValue rejects a null
 * origin and casts it, the typed overload rejects a null clock, and the subclass's
 * GetCurrentValueCore then computes the value; TargetPropertyType is sealed to InputConnector.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class InputAnimationBase : AnimationTimeline
	{
		public sealed override Type TargetPropertyType { get { return typeof(InputConnector); } }

		public override object GetCurrentValue(object defaultOriginValue, AnimationClock animationClock)
		{
			if (defaultOriginValue == null)
				throw new ArgumentNullException("defaultOriginValue");

			return GetCurrentValue((InputConnector)defaultOriginValue, animationClock);
		}

		public InputConnector GetCurrentValue(InputConnector defaultOriginValue, AnimationClock animationClock)
		{
			if (animationClock == null)
				throw new ArgumentNullException("animationClock");

			return GetCurrentValueCore(defaultOriginValue, animationClock);
		}

		protected abstract InputConnector GetCurrentValueCore(InputConnector defaultOriginValue, AnimationClock animationClock);
	}
}
