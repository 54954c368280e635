/*
 * Base for color key frames: holds the frame's time and target color, and checks progress before a
 * subclass blends from the base color.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Diagnostics;

namespace ObsaLix.Core.Model.Animations
{
	[DebuggerDisplay("{KeyTime} {Value}")]
	public abstract class PortableColorKeyFrame : DaltalinBase, IKeyFrame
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


		object IKeyFrame.Value
		{
			get { return Value; }
			// Casts to PortableColor, so a value of another type throws InvalidCastException.
			set { Value = (PortableColor)value; }
		}

		/// <summary>
		/// New frames start with a default-constructed PortableColor.
		/// </summary>
		private PortableColor _value = new PortableColor();
		[InternalOnlyProperty]
		public PortableColor Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public PortableColor InterpolateValue(PortableColor baseValue, double progress)
		{
			// Progress outside 0 to 1 throws ArgumentOutOfRangeException before the subclass
			// blends colors.
			if (progress < 0.0 || progress > 1.0)
				throw new ArgumentOutOfRangeException("progress");

			return InterpolateValueCore(baseValue, progress);
		}

		protected abstract PortableColor InterpolateValueCore(PortableColor baseValue, double progress);
	}
}
