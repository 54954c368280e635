/*
 * Base for int key frames: holds the frame's time and target integer, and checks progress before a
 * subclass blends from the base value.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Diagnostics;

namespace ObsaLix.Core.Model.Animations
{
	[DebuggerDisplay("{KeyTime} {Value}")]
	public abstract class Int32KeyFrame : DaltalinBase, IKeyFrame
	{
		/// <summary>
		/// Not initialised, so new frames take the enum's default value.
		/// </summary>
		private KeyFrameType _keyFrameType;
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



		private int _value;
		object IKeyFrame.Value
		{
			get { return Value; }
			// Unboxes to int, so null or a boxed value of another type throws.
			set { Value = (int)value; }
		}
		[InternalOnlyProperty]
		public int Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public int InterpolateValue(int baseValue, double progress)
		{
			// Progress outside 0 to 1 throws ArgumentOutOfRangeException before any blending
			// happens.
			if (progress < 0.0 || progress > 1.0)
				throw new ArgumentOutOfRangeException("progress");

			return InterpolateValueCore(baseValue, progress);
		}

		protected abstract int InterpolateValueCore(int baseValue, double progress);
	}
}
