/*
 * Base for InputConnector key frames: holds the frame's time and target connector, and checks
 * progress before a subclass decides how the connector changes over the segment.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Diagnostics;

namespace ObsaLix.Core.Model.Animations
{
	[DebuggerDisplay("{KeyTime} {Value}")]
	public abstract class InputKeyFrame : DaltalinBase, IKeyFrame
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
		/// New frames start at InputConnector.NoInputConnector rather than null.
		/// </summary>
		private InputConnector _value = InputConnector.NoInputConnector;
		[InternalOnlyProperty]
		[PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
		object IKeyFrame.Value
		{
			get { return Value; }
			// Casts to InputConnector, so a value of another type throws InvalidCastException.
			set { Value = (InputConnector)value; }
		}
		[InternalOnlyProperty]
		[PropertyTypeConverter(typeof(ReferencedInputTypeConverter))]
		public InputConnector Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public InputConnector InterpolateValue(InputConnector baseValue, double progress)
		{
			// Progress outside 0 to 1 throws ArgumentOutOfRangeException; the key-frame animations
			// pass the elapsed fraction of the current segment, which stays inside that range.
			if (progress < 0.0 || progress > 1.0)
				throw new ArgumentOutOfRangeException("progress");

			return InterpolateValueCore(baseValue, progress);
		}

		protected abstract InputConnector InterpolateValueCore(InputConnector baseValue, double progress);		
	}
}
