/*
 * Base for enum key frames: stores when the frame applies and its target value, and checks
 * progress before handing it to a subclass's interpolation.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Diagnostics;

namespace ObsaLix.Core.Model.Animations
{
	[DebuggerDisplay("{KeyTime} {Value}")]
	public abstract class EnumKeyFrame : DaltalinBase, IKeyFrame
	{
		private KeyFrameType _keyFrameType = KeyFrameType.Discrete;
		[InternalOnlyProperty]
		public KeyFrameType KeyFrameType
		{
			get { return _keyFrameType; }
			set { Set(ref _keyFrameType, value); }
		}

		

		private TimeSpan _keyTime = TimeSpan.Zero;
		[InternalOnlyProperty]
		[PropertyTypeConverter(typeof(TimeSpanMillisecondsTypeConverter))]
		public TimeSpan KeyTime
		{
			get { return _keyTime; }
			set { Set(ref _keyTime, value); }
		}



		/// <summary>
		/// Starts null until a value is assigned.
		/// </summary>
		private Enum _value;
		[InternalOnlyProperty]
		[PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
		object IKeyFrame.Value
		{
			get { return Value; }
			// Casts to Enum, so a value of another type throws InvalidCastException.
			set { Value = (Enum)value; }
		}
		[InternalOnlyProperty]
		public Enum Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public Enum InterpolateValue(Enum baseValue, double progress)
		{
			// Progress outside 0 to 1 throws ArgumentOutOfRangeException; the key-frame animations
			// pass the fraction of the current segment already elapsed, which falls in that range.
			if (progress < 0.0 || progress > 1.0)
				throw new ArgumentOutOfRangeException("progress");

			return InterpolateValueCore(baseValue, progress);
		}

		protected abstract Enum InterpolateValueCore(Enum baseValue, double progress);
	}
}
